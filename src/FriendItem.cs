/*
 * One friend row in the phone. Init fills the avatar, name, age, marriage, career, skill hint,
 * relation and chat state from a character. The buttons store that character on PhoneFrame and
 * send a message to open chat, date or details. Chat and date each work only while the character's
 * matching flag is unset, and once it is set a toast is shown instead.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour {    

    public roleImageNGUINew role;   //角色头像
    public UILabel lb_name;         //姓名
    public UILabel lb_relation;     //关系
    public UILabel lb_career;       //职业
    public UILabel lb_skillsCanLearn; //可学习技能数量
    public UISprite btnSendMsg;     //发消息按钮
    public UISlider relationBar; //关系度条
    public UISprite relationSprite; //关系图标
    public UILabel lb_chat;     //聊天
    public UILabel lb_date;     //约会
    [HideInInspector]
    private Sandbox.Character character;

    /// <summary>
    /// Awake must run before Init, because Init hides the skill hint by deactivating the label's
    /// parent row.
    /// </summary>
    void Awake()
    {
        // A blank placeholder prefab puts every field right under the root; the prefab's skill hint
        // sits in its own row, which Init hides when there is nothing to learn.
        if (lb_skillsCanLearn.transform.parent == transform)
            lb_skillsCanLearn.transform.parent = transform.Find("skillRow");
    }

    public void Init(Sandbox.Character c)
    {
        this.character = c;
        role.SetBodyParts(c.bodyParam, c.gender, "");

        lb_name.text = c.GetFullName() + "  " + c.currentAge + "岁 " + c.GetMarrageString();
        lb_career.text = c.occupation_level_name;

        //查看其中是否存在可学习技能，如果没有，则隐藏图标
        DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if(dsu.viewUser.myCharacter.HasSkill2Learn(c))
        {
            lb_skillsCanLearn.text = "有可学习的技能";
        }
        else
        {
            // This deactivates the whole parent row, which Awake has made the skillRow when the
            // label sat directly under the root.
            lb_skillsCanLearn.transform.parent.gameObject.SetActive(false);
        }

        //设置好感度,显示的是玩家和NPC间的关系
        Sandbox.Relation re = Sandbox.World.instance.GetRelationOf2Char(c, dsu.viewUser.myCharacter);
        // When no relation is found, the relation text and bar keep whatever they already show.
        if(re!=null)
        {
            lb_relation.text = UIUtil.GetRelationTypeString(re.relationType) + @" / " + UIUtil.GetRelationShipString(re.relationship);
            relationBar.value = c.GetRelationRatio(re.relationship);
        }

        // Only the chat label is greyed here to mark a chat already done.
        if (character.bAlreadyChatWithPlayer)
        {
            lb_chat.color = Color.gray;
        }
        
    }

    public void OnClickChat()
    {
        if (character.bAlreadyChatWithPlayer)
        {
            UIUtil.ShowToast("今天已经做过了");
            return;
        }
        // The selected friend is set before the message is sent, so it is already in place when
        // the message goes out.
        PhoneFrame.Instance.selectedFriend = character;
        QuickParamMsg msg = new QuickParamMsg("PhoneOpenChatMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        // Setting the flag makes any later chat click show the toast instead.
        character.bAlreadyChatWithPlayer = true;
    }

    public void OnClickDate()
    {
        if (character.bAlreadyDateWithPlayer)
        {
            UIUtil.ShowToast("今天已经做过了");
            return;
        }
        PhoneFrame.Instance.selectedFriend = character;
        QuickParamMsg msg = new QuickParamMsg("PhoneOpenDateMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        character.bAlreadyDateWithPlayer = true;
    }

    public void OnClickAvatar()
    {
        PhoneFrame.Instance.selectedFriend = character;
        QuickParamMsg msg = new QuickParamMsg("PhoneShowNPCDetailMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
