/*
 * Avatar card for a character. Init stores the character and calls Refresh, which draws its body,
 * full name, and relation type and bar toward the player's own character. Refresh depends on Init
 * having set the character first.
 */
using UnityEngine;
using Sandbox;

public class NPCAvatarItem : MonoBehaviour
{

    public roleImageNGUINew role;
    public UILabel roleName;
    public UILabel relationType;
    public UISlider relationPBar;

    
    Sandbox.Character c;


    public void Init(Sandbox.Character role)
    {
        this.c = role;
        Refresh();
    }

    public void Refresh()
    {
        role.SetBodyParts(c.bodyParam, c.gender, "");
        this.roleName.text = c.GetFullName();
        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // When the two characters have no relation, the type label falls back to a fixed text and
        // the bar is set to 0.
        Relation relation = Sandbox.World.instance.GetRelationOf2Char(c, ds.viewUser.myCharacter);
        if(relation != null)
        {
            this.relationType.text = UIUtil.GetRelationTypeString(relation.relationType);
            this.relationPBar.value = c.GetRelationRatio(relation.relationship);
        }
        else
        {
            this.relationType.text = "未结识";
            this.relationPBar.value = 0;
        }
    }

}
