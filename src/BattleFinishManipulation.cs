/*
 * A replayable finish command: it stores one int, writes it as an extra row after the base header
 * row, and on execution ends the battle as a win when that int is above zero.
 */
using UnityEngine;

public class BattleFinishManipulation : Manipulation
{
    int localPlayerWin;

    internal BattleFinishManipulation() 
    {
    }

    public BattleFinishManipulation(int localPlayerWin) : base(Manipulation.Type.Finish) {
        this.localPlayerWin = localPlayerWin;
    }

    public override void Execute(BattleMgr mgr) {
        mgr.LocalPlayer();
        // Zero or any negative value counts as a loss.
        bool win = localPlayerWin > 0;
        mgr.Finish(win, false, win? WinSource.clever: WinSource.dumb, false);
    }

    public override int[][] GetData() {
        int[] param = new int[] {
            localPlayerWin,
        };

        return PlaybackUtils.AppendArray(base.GetData(), param);
    }

    public override void SetData(int[][] data, ref int startIndex, int version) {
        base.SetData(data, ref startIndex, version);
        int[] param = data[startIndex++];
        localPlayerWin = param[0];
    }
}
