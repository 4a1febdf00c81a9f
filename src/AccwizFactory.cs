/// <summary>
/// Builds the guide steps for each guide type and registers them with AccwizMgr, whose Init calls
/// BuildAllInfo; each step pairs a UI object path with a text key.
/// </summary>
public class AccwizFactory
{
    public static void BuildAllInfo(AccwizMgr accwizMgr)
    {
        BuildTest(EAccwizType.eTest, accwizMgr);
    }

    static void BuildTest(EAccwizType type, AccwizMgr accwizMgr)
    {
        // Registration order sets step order, so eTest runs these three steps top to bottom.
        accwizMgr.Register(type, GameNew("ReviewCompanyUIFrame(Clone)/ShopDetail/Employees/Sprite", "mainUI_text_14"));
        accwizMgr.Register(type, GameNew("ReviewCompanyUIFrame(Clone)/ShopDetail/Menu/Sprite", "mainUI_text_15"));
        accwizMgr.Register(type, GameNew("ReviewCompanyUIFrame(Clone)/ShopContainer/Panel/Sprite", "mainUI_text_14"));
    }

    static Accwiz GameNew(string param, string text)
    {
        Accwiz accwiz = new Accwiz();
        accwiz.SetParams(param, text);
        return accwiz;
    }
}
