/*
 * GUI message with one slot for each common value type, so senders fill whichever slots a given
 * named message needs.
 */
using UnityEngine;

public class QuickParamMsg : GUIMsg
{
    public int _int { get; set; }
    public long _long { get; set; }
    public float _float { get; set; }
    public string _string { get; set; }
    public bool _bool { get; set; }

    public QuickParamMsg(string name) : base(name)
    {
    }
}
