/// <summary>
/// Holds a view-data record and an instruction modifier. Each Update runs the modifier once
/// instructions exist and timeLeftToApplyInstructions is at or below zero. ServerID reads the
/// record's id, so data must be set first.
/// </summary>
public abstract class Managable
{
    protected InstructionModifier myModifier;
    protected PBViewManagable data;

    protected int serverID;

    public int ServerID
    {
        get
        {
            return data.id;
        }
    }

    public PBViewManagable GetData()
    {
        return data;
    }

    public virtual void Update()
    {
        CheckAndApplyModifier();
    }

    protected void CheckAndApplyModifier()
    {
        if (data.instructions.Values.Count > 0)
        {
            if (data.timeLeftToApplyInstructions <= 0)
            {
                myModifier.ApplyModifier();
            }
        }
    }

    public InstructionModifier Modifier
    {
        get
        {
            return myModifier;
        }
    }
}
