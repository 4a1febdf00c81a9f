/*
 * Shows the user's mini-game totals and polls each frame for the end of the bargain started by
 * TigerMachineFrame.
 */
using UnityEngine;
using Sandbox;

public class TigerMachineWrapper : MonoBehaviour
{
    public UILabel lb_totalRewards;
    public UILabel lb_timesLeft;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void RefreshUI()
    {
        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        lb_totalRewards.text = "$" + user.viewUser.tigerMachineTodayRewards;
        lb_timesLeft.text = "" + user.viewUser.tigerMachineTickets;
    }

    // Update is called once per frame
    void Update()
    {
        // This fires once per game, because DoBuyAfterBargain clears the waiting flag.
        if (TigerMachineFrame.Instance.bWaitingForTigerMachineResult && BargainFrame.instance.result >= 0)
        {
            TigerMachineFrame.Instance.DoBuyAfterBargain();

        }   
    }
}
