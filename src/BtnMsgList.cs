/*
 * Declares two named GUI message types; each only passes its name to GUIMsg.
 */
using UnityEngine;


public class BtnAttackMsg : GUIMsg
{
    public BtnAttackMsg(string name) : base(name)
    {
    }
}

public class BtnReturnMsg : GUIMsg {
    public BtnReturnMsg(string name) : base(name)
    {

    }
}
