/*
 * Top resource bar. Start fills the date, cash and diamond labels from the user data system and
 * sets the return button's visibility. Update then rewrites each currency label only when its
 * value differs from the last one shown. The date label is set only once.
 */
using UnityEngine;


public class ResBar : MonoBehaviour
{
    public UILabel dateTimeLabel;

    public UILabel playerCashLabel;
    public UILabel playerDiamondLabel;

    public GameObject returnBtnGO;

    /// <summary>
    /// This is read once in Start, so it must be set before Start runs to have any effect.
    /// </summary>
    [HideInInspector]
    public bool bReturnBtnVisible = false;


    private DataSysUser ds_user;

    private int lastCash = 0;
    private int lastDiamond = 0;


    private void Start()
    {
        this.dateTimeLabel.text = App.Game.World.GetDateTimeString();

        ds_user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Cash is truncated to int, both for the change check and for the display.
        this.lastCash = (int)ds_user.viewUser.myCompany.cash;
        this.lastDiamond = ds_user.viewUser.mana;

        playerCashLabel.text = "[i]" + UIUtil.GetCashString((int)ds_user.viewUser.myCompany.cash) + "[-]";
        playerDiamondLabel.text = "[i]" + ds_user.viewUser.mana + "[-]";

        this.returnBtnGO.SetActive(this.bReturnBtnVisible);
    }

    private void Update()
    {
        // The implicit bool check skips labels that have been destroyed, since destroyed Unity
        // objects evaluate as false.
        if(this.playerCashLabel)
        {
            int cash = (int)ds_user.viewUser.myCompany.cash;
            if(cash != lastCash)
            {
                playerCashLabel.text = "[i]" + UIUtil.GetCashString((int)ds_user.viewUser.myCompany.cash) + "[-]";
                lastCash = cash;
            }
        }

        if(this.playerDiamondLabel)
        {
            int diamond = ds_user.viewUser.mana;
            if(diamond != lastDiamond)
            {
                playerDiamondLabel.text = "[i]" + ds_user.viewUser.mana + "[-]";
                lastDiamond = diamond;
            }

        }
    }
}
