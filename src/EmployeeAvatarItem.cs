/*
 * Shows an employee's name and schedules a later avatar update. The delay is staggered by a static
 * counter shared by all instances, adding 0.1 s for each item initialised.
 */
using UnityEngine;

public class EmployeeAvatarItem : MonoBehaviour {

    public static int init_idx = 1;

    public UILabel lb_name;
    public UITexture lb_avatar;
    private PBViewEmployee data;


    private void InitiateByData(object data)
    {
        this.data = data as PBViewEmployee;
        lb_name.text = this.data.name;

        float duration = init_idx * 0.1f;
        ++init_idx;
        StartCoroutine(DelayCallFun.DoDelay(delegate { SetAvatarTexture(); }, duration));
    }

    private void SetAvatarTexture()
    {

    }
}
