/*
 * Skill button that takes its name and id from a SkillConfig and sends BagClickItemMsg with that
 * id when clicked.
 */
using UnityEngine;


public class SkillItemForCmd : MonoBehaviour
{
    public UISprite icon;
    public UILabel skillName;
    public int skillId;

    	public void Initialize(SkillConfig cfg)
    {
        this.skillName.text = cfg.name;
        this.skillId = cfg.id;
    }


    void OnClick()
    {
        QuickParamMsg msg = new QuickParamMsg("BagClickItemMsg");
        msg._int = this.skillId;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
