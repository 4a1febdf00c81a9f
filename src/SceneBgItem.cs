/*
 * Scene background option that sends ChangeSceneIDMsg carrying its sceneID when clicked.
 */
using UnityEngine;

public class SceneBgItem : MonoBehaviour
{
    public int sceneID;
    public UILabel sceneName;

    private void OnClick()
    {
        QuickParamMsg msg = new QuickParamMsg("ChangeSceneIDMsg");
        msg._int = sceneID;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

    }
}
