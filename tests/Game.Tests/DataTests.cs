using Xunit;

public class DataTests
{
    [Fact]
    public void TheStartedGameHoldsEveryDesignTableAndTheUserDataSystem()
    {
        new GameDriver();
        GameDesignHolder data = App.Game.GDHolder;
        DishConfig dish = data.GetDishConfig(52001);
        Assert.Equal("Iced Black Tea", dish.name);
        Assert.NotEmpty(dish.steps);
        Assert.NotNull(data.GetIngredientConfig(dish.steps[0].ingredientID));
        Assert.NotNull(data.GetEquipConfig(22001));
        Assert.NotNull(data.GetShopConfig(40003));
        Assert.NotEmpty(data.GetInstanceConfig(70001).customers);
        Assert.NotNull(data.GetGuideDetailConf(52005, 1));
        Assert.IsType<DataSysUser>(App.Game.DataMgr.GetDataSys(DataSysID.User));
        Assert.Null(App.Game.DataMgr.GetDataSys(0));
    }

    [Fact]
    public void AStringWithNoRowInTheTableComesBackAsItsKey()
    {
        new GameDriver();
        Assert.Equal("no_such_key", App.StringResCtrl.GetMutiText("no_such_key"));
        Assert.NotEqual("battle_text_7", App.StringResCtrl.GetMutiText("battle_text_7"));
    }
}
