/*
 * Base record for replayable battle commands. Each record stores a type and a frame and is written
 * as rows of ints, with [type, frame] as its first row. Load reads the type at the cursor, creates
 * the matching subclass, and lets SetData consume that subclass's rows while advancing the shared
 * index.
 */
using UnityEngine;

public class Manipulation
{
    public enum Type
    {
        Finish = 0,
    }

    public Type type;
    public int frame;
    public int data;

    protected Manipulation()
    {
    }

    protected Manipulation(Type type)
    {
        this.type = type;
    }

    public void Init(Type t, int f, int d) 
    {
        this.type = t;
        this.frame = f;
        this.data = d;
    }

    public virtual void Execute(BattleMgr mgr) 
    {
    }

    public virtual int[][] GetData() 
    {
        return new int[][] {
            new int[]{
                (int)type, frame
            }
        };
    }

    public virtual void SetData(int[][] data, ref int startIndex, int version) 
    {
        int[] param = data[startIndex++];
        type = (Type)param[0];
        frame = param[1];
    }

    public static Manipulation Load(int[][] data, ref int startIndex, int version)
    {
        // Reads the type without advancing the index, so SetData reads the same row again as the
        // header.
        Type type = (Type)data[startIndex][0];
        Manipulation mani = null;
        switch (type)
        {
        case Type.Finish:
            mani = new BattleFinishManipulation();
            break;
        }
        mani.SetData(data, ref startIndex, version);
        return mani;
    }
}
