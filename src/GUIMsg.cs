/// <summary>
/// A message sent through GUIMsgMgr; handlers are found by the hash of its name.
/// </summary>
public class GUIMsg
{
    public string name;
    public int id;

    public GUIMsg(string name)
    {
        this.name = name;
        this.id = SysUtil.StringToHash(name);
    }
}
