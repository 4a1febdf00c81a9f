/*
 * Smaller resource panel. Start shows cash and mana from the user data system. Update refreshes
 * only the cash label, and only when the truncated cash value changes, so the mana label keeps its
 * start value.
 */
using UnityEngine;


public class ResInfoItem : MonoBehaviour
{
    public UILabel cashLabel;
    public UILabel repLabel;


    private DataSysUser ds_user;
    private int lastCash;


    private void Start()
    {
        ds_user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        this.lastCash = (int)ds_user.viewUser.myCompany.cash;
        cashLabel.text = "[i]" + UIUtil.GetCashString((int)ds_user.viewUser.myCompany.cash) + "[-]";
        repLabel.text = "[i]" + ds_user.viewUser.mana + "[-]";
    }

    private void Update()
    {
        if (this.cashLabel)
        {
            int cash = (int)ds_user.viewUser.myCompany.cash;
            if (cash != lastCash)
            {
                cashLabel.text = "[i]" + UIUtil.GetCashString((int)ds_user.viewUser.myCompany.cash) + "[-]";
                lastCash = cash;
            }
        }

    }
}
