/// <summary>
/// One line of a scenario. DialogID holds the shown text itself, used as a format string when
/// paramType1 is set.
/// </summary>
public class ScenarioLineConfig
{
    /// <summary>
    /// paramType1 values 1 to 3 are the other role's name or address (UIUtil.GetFullDialogText).
    /// </summary>
    public enum EParamType
    {
        IngredientFullName = 4,
    }

    public string DialogID;
    public int LeftSide;
    public int RoleID;
    public int ExpressionType;
    public int AnimationType;
    public int DialogType;
    public int stepID;
    public int paramType1;

    public ScenarioLineConfig(PBScenarioConf conf)
    {
        DialogID = conf.dialogId;
        LeftSide = conf.leftSide;
        RoleID = conf.roleId;
        ExpressionType = conf.expressionType;
        AnimationType = conf.animationType;
        DialogType = conf.dialogType;
        stepID = conf.serialIndex;
        paramType1 = conf.paramType1;
    }
}
