/*
 * Feeds a replay's manipulations to the battle manager as frames advance. Prepare copies the list
 * and must run before Update. Each Update posts every pending manipulation whose frame is at or
 * before the given frame and stops at the first later one, so the list needs to be in frame order.
 * Posted entries are set to null and compacted away.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayPlayer 
{
    private Replay replay;
    private BattleMgr battleMgr;
    private CompactArray<Manipulation> manipulations = new CompactArray<Manipulation>();

    public ReplayPlayer(Replay replay)
    {
        this.replay = replay;
    }

    public void Prepare(BattleMgr mgr) 
    {   
        this.battleMgr = mgr;
        manipulations.Clear();
        manipulations.AddRange(replay.Manipulations);
    }

    public void Update(int frame)
    {
        bool haveNull = false;
        int count = manipulations.Count;
        for (int i = 0; i < count; i++) 
        {
            Manipulation manipulation = manipulations.Get(i);
            if (manipulation == null) {
                continue;
            }
            if (manipulation.frame > frame) {
                break;
            }
            battleMgr.PostManipulationInternal(manipulation);
            manipulations.SetNull(i);
            haveNull = true;
        }
        if (haveNull) {
            manipulations.Compact();
        }
    }
}
