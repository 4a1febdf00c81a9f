/*
 * Fills the wish detail panel from MainUIFrame's selection, which is either an offered wish config
 * or a wish the user already holds. Both branches show the time limit, the name, the description,
 * the reward icon and count, and the second line of the start dialog. For a held wish, the confirm
 * button becomes a remove button once the wish has expired. While the wish is unfinished, the
 * button is greyed out and cannot be clicked.
 */
using UnityEngine;

public class RoleWishWrapper : MonoBehaviour
{
    public UILabel title;
    public UILabel date;
    public UILabel desc;
    public UILabel dialog;
    public UILabel rewardLabel;
    public UISprite rewardSprite;
    public GameObject newWishBtnGroup;
    public GameObject curWishBtnGroup;
    public UILabel curWishConfirmBtnLabel;
    public QuickMsgItem curWishConfirmBtnMsg;

    // Use this for initialization
    void Start()
    {
        RefreshUI();
    }

    void RefreshUI()
    {
        int index = MainUIFrame.Instance.wishIndexCheckingDetail;

        // True means an offered wish from wishes2Choose, and false means one of the user's own
        // wishes. Both are indexed by wishIndexCheckingDetail.
        if (MainUIFrame.Instance.bWishDetailNewOrCurrent)
        {
            RoleWishConfig cfg = MainUIFrame.Instance.wishes2Choose[index];
            date.text = "时限: " + cfg.dayz + "天";
            title.text = "心愿: " + cfg.name;
            // The bracketed hex tag colours the text, and "[-]" ends the colour.
            desc.text = "[333333]" + GetWishDescString(cfg) + "[-]";
            // A reward1 of 1 shows the magic icon, and any other value shows the coin icon.
            rewardSprite.spriteName = cfg.reward1 == 1 ? "icon_magic" : "icon_coin";
            rewardLabel.text = "+" + cfg.rewardCount1;

            ScenarioConfig sc = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(cfg.startDlg);
            if (sc != null)
            {
                // Index 1 is the second scenario line, and its DialogID is shown as is. If the
                // config is missing, the dialog label is left unchanged.
                ScenarioLineConfig line = sc.ScenarioLines[1];
                if (line != null)
                {
                    dialog.text = line.DialogID;
                }
            }

            newWishBtnGroup.SetActive(true);
            curWishBtnGroup.SetActive(false);
        }
        else
        {
            DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            RoleWishConfig cfg = dataSysUser.viewUser.wishes[index].cfg;
            RoleWish wish = dataSysUser.viewUser.wishes[index];
            date.text = "时限: " + wish.dayPasses + "/" + cfg.dayz + "天";
            title.text = "心愿: " + cfg.name;
            string progressStr = wish.progress > 0 ? "已完成" : "未完成";
            // Money and reputation wishes show a count: progress 300 against param1 500 gives
            // "300/500". Other kinds only show as done when progress is above 0.
            if (cfg.category == RoleWishCategory.money || cfg.category == RoleWishCategory.reputation)
            {
                progressStr = wish.progress + "/" + cfg.param1;
            }
            desc.text = "[333333]" + GetWishDescString(cfg) + "   " + progressStr + "[-]";
            rewardSprite.spriteName = cfg.reward1 == 1 ? "icon_magic" : "icon_coin";
            rewardLabel.text = "+" + cfg.rewardCount1;

            ScenarioConfig sc = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(cfg.startDlg);
            if (sc != null)
            {
                ScenarioLineConfig line = sc.ScenarioLines[1];
                if (line != null)
                {
                    dialog.text = line.DialogID;
                }
            }

            newWishBtnGroup.SetActive(false);
            curWishBtnGroup.SetActive(true);

            if (wish.bExpired)
            {
                curWishConfirmBtnLabel.text = "失败";

                // Switches the button to BtnRemoveWishMsg, which RoleWishFrame handles by removing
                // the wish.
                curWishConfirmBtnMsg.msgname = "BtnRemoveWishMsg";
            }
            else if (!wish.bDone)
            {
                curWishConfirmBtnMsg.gameObject.GetComponent<BoxCollider>().enabled = false;
                curWishConfirmBtnMsg.gameObject.GetComponent<UISprite>().color = Color.gray;
            }
        }
    }



    string GetWishDescString(RoleWishConfig cfg)
    {
        string descstr = cfg.desc;
        if (cfg.category == RoleWishCategory.money || cfg.category == RoleWishCategory.reputation)
        {
            // cfg.desc is used as a format string. For money and reputation, param1 fills it. For
            // shopping, the name of the ingredient with id param1 fills it. Other kinds keep it
            // unchanged.
            descstr = string.Format(cfg.desc, cfg.param1);
        }
        else if (cfg.category == RoleWishCategory.shopping)
        {
            IngredientConfig ic = App.Game.GDHolder.GetIngredientConfig(cfg.param1);
            descstr = string.Format(cfg.desc, ic.name);
        }

        return descstr;
    }
}
