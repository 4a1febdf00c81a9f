/*
 * Static UI helpers built on NGUI. They build tab groups, show and track a single common dialog
 * and a single toast under "UI Root", fill the NPC dialog frame's fields, and turn game data into
 * display strings such as durations, cash, relationships, seasons and level-goal text. The dialog
 * and toast handles are static fields, so each new toast replaces the old one, while a second
 * dialog is refused until CloseCommonDialog runs. ConvertLevelCondition builds the goal text, and
 * its two overloads reuse that text before they evaluate the goal with Condition.
 */
using UnityEngine;

public class CommonDlg
{
    /// <summary>
    /// Callback types passed to ShowCommonDialog and ShowNPCDialog for the confirm and cancel
    /// choices.
    /// </summary>
    public delegate void ProcessConfirm();
    public delegate void ProcessCancel();
}

public class UIUtil
{
    /// <summary>
    /// Makes the tabs a blank placeholder prefab holds none of: toggle and sprite "tab0".."tab<n-1>",
    /// each toggle calling onChange and all in one group (one tab on at a time), and their pages
    /// "page0".."page<n-1>".
    /// </summary>
    public static void MakeTabs(Transform root, int count, System.Collections.Generic.List<UIToggle> toggles,
        out UISprite[] sprites, out UIWidget[] pages, EventDelegate.Callback onChange)
    {
        sprites = new UISprite[count];
        pages = new UIWidget[count];
        for (int i = 0; i < count; i++)
        {
            // Find returns null when a tabN child is missing, and the next line then throws; every
            // index below count must exist, and so must each pageN.
            Transform tab = root.Find("tab" + i);
            // toggles[i] below assumes the list was empty on entry; otherwise index i refers to an
            // earlier entry, not to the toggle just added.
            toggles.Add(tab.GetComponent<UIToggle>());
            // The group id comes from root's hash code, so tabs under one root share a group and
            // tabs under another root do not.
            toggles[i].group = root.GetHashCode();
            EventDelegate.Add(toggles[i].onChange, onChange);
            sprites[i] = tab.GetComponent<UISprite>();
            pages[i] = root.Find("page" + i).GetComponent<UIWidget>();
        }
    }

    /// <summary>
    /// Handle of the current toast; ShowToast destroys it before creating the next one.
    /// </summary>
    static ToastView toastWrapper;
    /// <summary>
    /// Non-null while a common dialog is open; it blocks ShowCommonDialog until CloseCommonDialog
    /// destroys the dialog and clears the field.
    /// </summary>
    static CommonDialogWrapper cmnDlgWrapper;

    /// <summary>
    /// 在隐藏3dUI界面时也同时隐藏背景。所有底图需要放在该路径下。
    /// </summary>
    public static void EnableUIBg(bool bEnable)
    {
        // Each background is looked up by its fixed path; a missing object or component is
        // skipped, not reported.
        GameObject go = GameObject.Find("UI Root/Label");
        if (go != null)
        {
            UILabel bg = go.GetComponent<UILabel>();
            if (bg != null)
            {
                bg.enabled = bEnable;
            }
        }

        go = GameObject.Find("UI Root/Texture");
        if (go != null)
        {
            UITexture bg = go.GetComponent<UITexture>();
            if (bg != null)
            {
                bg.enabled = bEnable;
            }
        }
    }

    public static string SecToStr(float sec)
    {
        // Negative input yields "NA"; the int cast drops the fraction.
        if (sec < 0) return "NA";
        int s = (int)sec;

        int h = s / 3600;
        int m = s % 3600 / 60;
        // Example: 3725.9 gives s = 3725, h = 1, m = 2 and s1 = 5.
        int s1 = s % 3600 % 60;

        string hStr = h + ":";
        if (h < 10)
        {
            hStr = "0" + h + ":";
        }
        string mStr = m + ":";
        if (m < 10)
        {
            mStr = "0" + m + ":";
        }
        string s1Str = s1.ToString();
        if (s1 < 10)
        {
            s1Str = "0" + s1;
        }

        string timeStr = hStr + mStr + s1Str;
        // The fields shown depend on size: 42 gives "42", 125 gives "02:05", and 3725.9 gives
        // "01:02:05"; hours of 100 or more print all their digits.
        if (sec < 60)
        {
            timeStr = s1Str;
        }
        else if (sec < 3600)
        {
            timeStr = mStr + s1Str;
        }
        else
        {
            timeStr = hStr + mStr + s1Str;
        }
        return timeStr;
    }

    public static void ShowNPCDialog(int scenarioID, int npcRoleID, CommonDlg.ProcessConfirm onConfirm, int param1 = 0)
    {
        // Fills the singleton frame's fields, with an empty message in this scenario overload,
        // then activates the frame through GUIFrameMgr.
        NPCDialogFrame.Instance.scenarioId = scenarioID;
        NPCDialogFrame.Instance.roleId2Replace = npcRoleID;
        NPCDialogFrame.Instance.messageStr = string.Empty;
        NPCDialogFrame.Instance.proccessConfirm = onConfirm;
        NPCDialogFrame.Instance.param1 = param1;
        App.Game.GUIFrameMgr.Active(GUIFrameID.NPCDialogFrame);
    }

    public static void ShowNPCDialog(string msg, int npcRoleID, CommonDlg.ProcessConfirm onConfirm, int param1 = 0)
    {
        // This overload sets scenarioId to 0 and passes the text in messageStr instead.
        NPCDialogFrame.Instance.scenarioId = 0;
        NPCDialogFrame.Instance.roleId2Replace = npcRoleID;
        NPCDialogFrame.Instance.messageStr = msg;
        NPCDialogFrame.Instance.proccessConfirm = onConfirm;
        NPCDialogFrame.Instance.param1 = param1;
        App.Game.GUIFrameMgr.Active(GUIFrameID.NPCDialogFrame);
    }

    public static void ShowCommonDialog(string message, CommonDlg.ProcessConfirm onConfirm)
    {
        // Only one common dialog is shown at a time: a second request is logged and dropped, not
        // queued.
        if (cmnDlgWrapper != null)
        {
            Debug.Log("同时只能有一个对话框显示");
            return;
        }
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/commonDlg"));
        // The dialog is parented under the scene's "UI Root", then reset to unit scale and
        // centred, because setting the parent keeps the world transform.
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = Vector3.zero;
        cmnDlgWrapper = go.GetComponent<CommonDialogWrapper>();
        // The message is wrapped in an NGUI colour tag [333333] closed by [-], and the title is
        // fixed to 提示.
        cmnDlgWrapper.Initialized("[333333]" + message + "[-]", "提示", onConfirm);
    }

    public static void ShowCommonDialog(string message, CommonDlg.ProcessConfirm onConfirm, CommonDlg.ProcessCancel onCancel)
    {
        if (cmnDlgWrapper != null)
        {
            Debug.Log("同时只能有一个对话框显示");
            return;
        }
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/commonDlg"));
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = Vector3.zero;
        cmnDlgWrapper = go.GetComponent<CommonDialogWrapper>();
        // Same setup as the confirm-only overload, plus a cancel callback.
        cmnDlgWrapper.Initialized("[333333]" + message + "[-]", "提示", onConfirm, onCancel);

    }

    public static void CloseCommonDialog()
    {
        // Clearing the field is what lets the next ShowCommonDialog open.
        if (cmnDlgWrapper != null)
        {
            GameObject.Destroy(cmnDlgWrapper.gameObject);
            cmnDlgWrapper = null;
        }
    }

    public static void ShowToast(string message)
    {
        // Any earlier toast is destroyed first, so only the newest message stays on screen.
        if (toastWrapper != null)
        {
            GameObject.Destroy(toastWrapper.gameObject);
        }
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/ToastUI"));
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = Vector3.zero;
        toastWrapper = go.GetComponent<ToastView>();
        toastWrapper.ShowMessage(message);
    }

    public static void KillToast()
    {
        // Works the same as HideToast: it destroys the current toast object if one exists.
        if (toastWrapper != null)
        {
            GameObject.Destroy(toastWrapper.gameObject);
        }

    }

    public static void HideToast()
    {
        if (toastWrapper != null)
        {
            GameObject.Destroy(toastWrapper.gameObject);
        }

    }

    public static void ShowCompeleteToast(string message)
    {
        // Unlike ShowToast, nothing tracks this view, so each call adds another instance and also
        // plays the goal-completed sound.
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/CompleteToastUI"));
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = Vector3.zero;
        CompleteToastView wrapper = go.GetComponent<CompleteToastView>();
        wrapper.ShowMessage(message);
        App.SndMgr.Play("snd_goal_completed", false, 1.0f, false);
    }

    public static string GetGenderString(int gender)
    {
        string genderStr = string.Empty;
        // Any value other than PGENDER_FEMALE, including unknown ones, yields "male".
        if (gender == (int)PBEnum.PGENDER.PGENDER_FEMALE)
        {
            genderStr = "female";
        }
        else
        {
            genderStr = "male";
        }
        return genderStr;
    }

    public static string GetTitleString(int title)
    {
        string titleString = string.Empty;
        // Titles other than staff, chef and manager yield an empty string.
        switch (title)
        {
            case (int)PBEnum.PTITLE.PTITLE_STAFF:
                titleString = "staff";
                break;
            case (int)PBEnum.PTITLE.PTITLE_CHEF:
                titleString = "chef";
                break;
            case (int)PBEnum.PTITLE.PTITLE_MANAGER:
                titleString = "manager";
                break;
        }
        return titleString;
    }

    public static Texture TakePhotoOfCharacter(PBViewCharacter disc)
    {
        // Each call makes a new 512x512 texture with a 24-bit depth buffer and returns it to the
        // caller.
        RenderTexture rt = new RenderTexture(512,512,24);
        Transform foot = null;

        // The booth is found again by its name "PhotoBooth"; the first call instantiates it and
        // gives it that name so later calls find it.
        GameObject roomGo = GameObject.Find("PhotoBooth");
        if (roomGo == null)
        {
            GameObject prb = Resources.Load("Prefab/Misc/PhotoBooth") as GameObject;
            roomGo = (GameObject)GameObject.Instantiate(prb);
            roomGo.name = "PhotoBooth";
            foot = roomGo.transform.Find("pos");
        }
        else
        {
            foot = roomGo.transform.Find("pos");
            if (foot.childCount > 0)
            {
                // Only the first child under pos is removed. It is unparented and destroyed
                // immediately, so it no longer sits under pos when the new character is added in
                // the same frame.
                Transform child = foot.GetChild(0);
                child.parent = null;
                GameObject.DestroyImmediate(child.gameObject);
            }
        }

        GameObject camGo = roomGo.transform.Find("upperBodyCam").gameObject;
        camGo.SetActive(true);
        Camera cam = camGo.GetComponent<Camera>();
        // The camera stays active and keeps rendering into rt after this method returns.
        cam.targetTexture = rt;

        GameObject obj = Character.CreateCharacter(foot.position, disc);
        obj.name = "character";
        obj.transform.parent = foot;

        // The camera height follows the character's height: heightCoef 1.1 gives diff 0.2, which
        // places the camera 2.15 above the booth's origin; x and z are kept.
        float diff = (disc.heightCoef - 1.0f) * 2;
        cam.transform.position = new Vector3(cam.transform.position.x, roomGo.transform.position.y + 1.95f + diff, cam.transform.position.z);

        return rt;
    }
    public static string GetServiceTimeString(int start, int end)
    {
        string ret = string.Empty;
        // Hours are printed as given and only get a suffix: 9 and 21 give "9 AM ~ 21 PM".
        ret ="" + start;
        if (start < 12)
        {
            ret += " AM";
        }
        else
        {
            ret += " PM";
        }

        ret += " ~ " + end;
        if (end < 12)
        {
            ret += " AM";
        }
        else
        {
            ret += " PM";
        }

        return ret;
    }
    public static void DarkScreenByScreenAnim()
    {
        // DarkScreenByScreenAnim passes true and LightenScreenByScreenAnim passes false to the
        // same StartAnim.
        CircleScreenClipFrame.Instance.StartAnim(true);
    }
    public static void LightenScreenByScreenAnim()
    {
        CircleScreenClipFrame.Instance.StartAnim(false);
    }

    public static string GetLevelString(int level)
    {
        return "等级" + level;
    }
    public static string ConvertLevelCondition(InstanceConfig.InstancePerformanceCheck checker)
    {
        string condition = "";

        // standard is converted through its text, so it must print as an InstancePerformanceType
        // member name or number; otherwise Enum.Parse throws.
        InstanceConfig.InstancePerformanceType type = (InstanceConfig.InstancePerformanceType)System.Enum.Parse(typeof(InstanceConfig.InstancePerformanceType), checker.standard.ToString());
        // Each case builds a template whose {0} later receives the comparator word plus value2,
        // with the number highlighted by GameConfig.highLightColorCode and closed by [-].
        switch (type)
        {
            case InstanceConfig.InstancePerformanceType.IPT_CoinsMade:
                condition += "赚取" + GameConfig.highLightColorCode + "{0}[-]资金";
                break;
            case InstanceConfig.InstancePerformanceType.IPT_CustomersServed:
                condition += "服务" + GameConfig.highLightColorCode + "{0}[-]位顾客";
                break;
            case InstanceConfig.InstancePerformanceType.IPT_DishCompleted:
                // For dish, ingredient and equipment goals, value1 is a config id, and that
                // config's name is appended to the text.
                DishConfig dishCfg = App.Game.GDHolder.GetDishConfig(checker.value1);
                condition += "制作" + GameConfig.highLightColorCode + "{0}[-]个" + dishCfg.name;
                break;
            case InstanceConfig.InstancePerformanceType.IPT_AngryCustomers:
                condition += "惹恼的顾客数量" + GameConfig.highLightColorCode + "{0}[-]";
                break;
            case InstanceConfig.InstancePerformanceType.IPT_DishesBurned:
                condition += "做坏的菜品数量" + GameConfig.highLightColorCode + "{0}[-]";
                break;
            case InstanceConfig.InstancePerformanceType.IPT_DishDiscard:
                condition += "丢弃的菜品数量" + GameConfig.highLightColorCode + "{0}[-]";
                break;
            case InstanceConfig.InstancePerformanceType.IPT_IngedientUsed:
                IngredientConfig ingCfg = App.Game.GDHolder.GetIngredientConfig(checker.value1);
                condition += "使用" + GameConfig.highLightColorCode + "{0}[-]个" + ingCfg.name;
                break;
            case InstanceConfig.InstancePerformanceType.IPT_EquipUsed:
                EquipmentConfig eqCfg = App.Game.GDHolder.GetEquipConfig(checker.value1);
                condition += "使用" + GameConfig.highLightColorCode + "{0}[-]次" + eqCfg.name;
                break;
        }
        // An unmatched type leaves the template empty; the case is logged, and the formatted
        // result is also empty.
        if (condition.Length == 0)
        {
            Logger.LogError("没有找到条件对应的文字：" + type);
        }
        // value 2
        Condition.Comparator comp = (Condition.Comparator)System.Enum.Parse(typeof(Condition.Comparator), checker.comparator.ToString());
        string value2 = "";
        switch (comp)
        {
            case Condition.Comparator.equal:
                value2 = "等于";
                break;
            case Condition.Comparator.notEqual:
                value2 = "不等于";
                break;
            case Condition.Comparator.bigger:
                value2 = "多于";
                break;
            case Condition.Comparator.smaller:
                value2 = "少于";
                break;
            case Condition.Comparator.biggerEqual:
                value2 = "至少";
                break;
            case Condition.Comparator.smallerEqual:
                value2 = "少于等于";
                break;
        }
        value2 += checker.value2.ToString();
        // Example: IPT_CoinsMade with biggerEqual and value2 500 yields 赚取, the colour code,
        // 至少500, [-] and then 资金.
        condition = string.Format(condition, value2);
        return condition;
    }
    public static string ConvertLevelCondition(InstanceConfig.InstancePerformanceCheck checker, out bool pass)
    {
        // Reuses the text from the one-argument overload and logs it, then parses the same type
        // and comparator again to evaluate the goal.
        string condition = ConvertLevelCondition(checker);
        
        Logger.LogBattle(condition);
        int type = (int)System.Enum.Parse(typeof(InstanceConfig.InstancePerformanceType), checker.standard.ToString());
        Condition.Comparator comp = (Condition.Comparator)System.Enum.Parse(typeof(Condition.Comparator), checker.comparator.ToString());

        // The Condition gets the getter for this goal type, value1, value2 and the comparator;
        // pass holds the result of its Pass call.
        Condition c = new Condition(Condition.LoadParamGetter((InstanceConfig.InstancePerformanceType)type), checker.value1, checker.value2, comp);
        pass = c.Pass();
        return condition;
    }
    public static string ConvertLevelConditionWithCurrentValue(InstanceConfig.InstancePerformanceCheck checker, out bool pass)
    {
        string condition = ConvertLevelCondition(checker);
        
        Logger.LogBattle(condition);
        int type = (int)System.Enum.Parse(typeof(InstanceConfig.InstancePerformanceType), checker.standard.ToString());
        Condition.Comparator comp = (Condition.Comparator)System.Enum.Parse(typeof(Condition.Comparator), checker.comparator.ToString());

        Condition c = new Condition(Condition.LoadParamGetter((InstanceConfig.InstancePerformanceType)type), checker.value1, checker.value2, comp);
        pass = c.Pass();
        // The current and target values are truncated to int and appended, for example "  320/500"
        // after the goal text.
        int currValue = (int)c.valueLeft;
        int fullValue = (int)c.valueRight;
        condition = condition + "  " + currValue + "/" + fullValue;

        return condition;
    }
  
    public static string GetCashString(int cash)
    {
        // Below 10000 the number prints as is; from 10000 up it is shown in units of 万 with two
        // decimals, so 123456 gives 12.35万.
        if (cash < 10000) return "" + cash;
        //10000元以上以万为单位
        return (cash / 10000f).ToString("f2") + "万";
    }

	public static string GetFullDialogText(ScenarioLineConfig sc, Sandbox.Character c1=null,Sandbox.Character c2=null){
		string ret = "";
		// DialogID doubles as the format string; when paramType1 is 0 or below, or an unlisted
		// type, it is returned unchanged.
		ret = sc.DialogID;
		if(sc.paramType1 > 0){
			switch(sc.paramType1){
			// Types 1 and 3 insert c2's full name, and type 2 picks 美女 when c2.gender is 1, else
			// 帅哥; all three need a non-null c2.
			case 1:
				{
					ret=string.Format(sc.DialogID,c2.GetFullName());
				}
				break;
			case 2:
				{
					if(c2.gender==1){
						ret=string.Format(sc.DialogID,"美女");
					}else{
						ret=string.Format(sc.DialogID,"帅哥");
					}
				}
				break;
            case 3:
			{
					ret=string.Format(sc.DialogID,c2.GetFullName());
			}
				break;
			}
		}
		return ret;
	}
	public static string GetMonthPoem(int month){
		string poem = "";
		// Months 1 through 12 each map to a fixed line of verse; other values return an empty
		// string.
		switch(month){
		case 1:{
			poem = "正月晴和风气新，纷纷已有醉游人";
		}
			break;
		case 2:{
			poem = "草长莺飞二月天，拂堤杨柳醉春烟";
		}
			break;
		case 3:
		{
			poem = "故人西辞黄鹤楼，烟花三月下扬州";
		}
			break;
		case 4:
		{
			poem = "人间四月芳菲尽，山寺桃花始盛开";
		}
			break;
		case 5:
		{
			poem = "五月榴花照眼明，枝间时见子初成";
		}
			break;
		case 6:
		{
			poem = "六月荷花香满湖，红衣绿扇映清波";
		}
			break;
		case 7:
		{
			poem = "七月六日苦炎热，对食暂餐还不能";
		}
			break;
		case 8:
		{
			poem = "八月湖水平，涵虚混太清";
		}
			break;
		case 9:
		{
			poem = "待到秋来九月八，我花开后百花杀";
		}
			break;
		case 10:
		{
			poem = "十月江边芦叶飞，灌阳滩冷上舟迟";
		}
			break;
		case 11:
		{
			poem = "十一月中长至夜，三千里外远行人";
		}
			break;
		case 12:
		{
			poem = "寒楚十二月，苍鹰八九毛";
		}
			break;
		}
		return poem;
	}
	public static string GetRelationTypeString(int type){
		string typeString = "";
		// Types 0 through 7 map to relation names; other values return an empty string.
		switch(type){
		case 0:
			typeString = "仇敌";
			break;
		case 1:
			typeString = "厌恶";
			break;
		case 2:
			typeString = "陌生人";
			break;
		case 3:
			typeString = "熟人";
			break;
		case 4:
			typeString = "朋友";
			break;
		case 5:
			typeString = "情侣";
			break;
		case 6:
			typeString = "夫妻";
			break;
		case 7:
			typeString = "血亲";
			break;
		}
		return typeString;
	}
	public static string GetWeatherString(int weather){
		string wea= "晴";
		// Weather 0 is settled by two Sandbox.World.Dice calls: Dice(30) chooses between a cloudy
		// result and 晴, and Dice(50) chooses between 多云 and 阴. Unlisted values stay 晴.
		switch(weather){
		case 0:
		{
			if(Sandbox.World.Dice(30)){
				if(Sandbox.World.Dice(50)){
					wea = "多云";
				}else{
					wea = "阴";
				}
			}else{
				wea = "晴";
			}
		}
			break;
		case 1:
		{
			wea = "雨";
		}
			break;
		case 2:
		{
			wea = "雪";
		}
			break;
		case 3:
		{
			wea = "晴";
		}
			break;
		}
		return wea;
	}
	public static string GetSeasonString(int season){
		string seaStr = "";
		// Seasons 1 through 4 map to names; any other value returns an empty string.
		switch(season){
		case 1:
			seaStr ="春";
			break;
		case 2:
			seaStr = "夏";
			break;
		case 3:
			seaStr = "秋";
			break;
		case 4:
			seaStr = "冬";
			break;
		}
		return seaStr;
	}

    public static string GetRelationShipString(int relationShip)
    {
        string relatinal = "不渝";
        // Relationship points fall into bands of 50 by integer division, which truncates toward
        // zero, so -49 through 49 share band 0. Each band is matched against a PRELATIONSHIP
        // value, and unmatched bands give 不渝.
        switch (relationShip / 50)
        {
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_MONSTERLIKED:
                relatinal = "陌路";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_DISLIKED:
                relatinal = "陌路";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_COLD:
                relatinal = "陌路";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_NORMAL:
                relatinal = "冷淡";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_FAVORITE:
                relatinal = "融洽";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_FRIENDLY:
                relatinal = "友好";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_LIKED:
                relatinal = "喜爱";
                break;
            case (int)PBEnum.PRELATIONSHIP.PRELATIONSHIP_INLOVE:
                relatinal = "亲密";
                break;

            default:
                relatinal = "不渝";
                break;
        }
        return relatinal;
    }


    public static void DoTweenScale(GameObject uiGO, float to, float from,
        float duration = 0.5f, float keyTime = 0.1f, float keyValue = 1.5f, EventDelegate.Callback callBack = null)
    {
        // An existing TweenScale is reused; otherwise one is added.
        TweenScale ts = uiGO.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = uiGO.AddComponent<TweenScale>();
        }
        // Old finish callbacks are cleared, so only callBack, if one is given, fires when this run
        // ends.
        ts.onFinished.Clear();
        // The tween starts at the value passed as to and ends at the value passed as from, the
        // same on all three axes.
        ts.from = new Vector3(to, to, to);
        ts.to = new Vector3(from, from, from);
        // Each call adds a key at keyTime with keyValue to the component's existing curve, so
        // repeated calls on one object keep the earlier keys.
        ts.animationCurve.AddKey(new Keyframe(keyTime, keyValue));
        ts.ResetToBeginning();
        ts.PlayForward();
        if (callBack != null)
        {
            ts.AddOnFinished(callBack);
        }

        ts.duration = duration;

    }

    public static void DoTweenAlpha(GameObject uiGO, float to, float from,
        float duration = 0.5f, float keyTime = 0.1f, float keyValue = 1.5f, EventDelegate.Callback callBack = null)
    {
        TweenAlpha ta = uiGO.GetComponent<TweenAlpha>();
        if (ta == null)
        {
            ta = uiGO.AddComponent<TweenAlpha>();
        }
        ta.onFinished.Clear();
        // As in DoTweenScale, alpha runs from the to argument to the from argument, with the same
        // curve-key and callback handling.
        ta.from = to;
        ta.to = from;
        ta.animationCurve.AddKey(new Keyframe(keyTime, keyValue));
        ta.ResetToBeginning();
        ta.PlayForward();
        if (callBack != null)
        {
            ta.AddOnFinished(callBack);
        }

        ta.duration = duration;

    }
}
