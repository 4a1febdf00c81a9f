/*
 * One clothing choice. It fades its label in after a staggered delay, and on click it writes its
 * outfit indices onto the build state's player character and refreshes it.
 */
using UnityEngine;
//单一成衣相关代码
public class ClothItem : MonoBehaviour {

    public static int init_idx = 1;

    public UILabel lb_name;
    private ClothConfig data;


    private void InitiateByData(object data)
    {
        this.data = data as ClothConfig;
        lb_name.text = this.data.name;

        // The counter is static and only increments here, so the first item initialised waits 0.1
        // s, the second 0.2 s, and so on.
        float duration = init_idx * 0.1f;
        ++init_idx;
        StartCoroutine(DelayCallFun.DoDelay(delegate { FadeIn(); }, duration));
    }

    private void FadeIn()
    {
        TweenAlpha.Begin(lb_name.gameObject, 0.2f, 1.0f, 0.0f);
    }

    void OnClick()
    {
        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        state.mySetting.playerCharacter.cloth = data.mainIdx;
        state.mySetting.playerCharacter.clothDetail = data.subIndex;
        state.RefreshPlayerCharacter();
    }
}
