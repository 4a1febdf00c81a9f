/*
 * On click, sends answerId as a selectAnswer message, but only when the UILabel on the same object
 * has text; an empty label ignores clicks.
 */
using UnityEngine;


public class QueryAnswerItem : MonoBehaviour
{
    public int answerId = 0;


    private void OnClick()
    {
        if(gameObject.GetComponent<UILabel>().text.Length < 1)
        {
            return;
        }

		QuickParamMsg msg = new QuickParamMsg("selectAnswer");
        msg._int = answerId;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
