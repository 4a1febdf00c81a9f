using UnityEngine;
using Sandbox;

public class UnlockNotificationWrapper : MonoBehaviour
{
    public UILabel functionName;

    // Start is called before the first frame update
    void Start()
    {
        // unlockFunction must already be assigned by the time this wrapper starts.
        functionName.text = UnlockNotificationFrame.Instance.unlockFunction.name;
        App.SndMgr.Play("snd_upgrade");
    }
}
