/*
 * Drives the newbie guide overlay. UpdateBgClip takes the control the player must use and turns
 * its position and size into UI coordinates held in targetPos and targetSize. The shine effect,
 * the click hint and the mask's SwitchScreenClip tween all read those values, so they must be set
 * first. RefreshTalk then shows the current story line as a portrait and a speech bubble. When no
 * line is left on an exclusive-click step, it darkens the screen and advances the guide manager.
 * Drag steps also loop the click hint from the target to a named drop object.
 */
using UnityEngine;

public class NBGuideWrapper : MonoBehaviour
{
    public GameObject BgMask;
    public UISprite ClickHint;

    public roleImageNGUINew avatarLeft;
    public roleImageNGUINew avatarRight;
    public UILabel avatarDialogDown;
    public UILabel avatarDialogUp;

    public GameObject nameGroup;
    public UILabel nameLabel;

    /// <summary>
    /// Target state set at the start of UpdateBgClip. targetPos and targetSize are either
    /// panel-relative widget values or positions projected into the UI root's centred space by
    /// GetUIPosition.
    /// </summary>
    private Transform targetTrans;
    private UIWidget targetUIWidget;
    private Vector3 targetPos;
    private Vector2 targetSize;

    // 当前正在显示和操作的角色ID
    private int currentRoleId = 0;

    /// <summary>
    /// The prefab is loaded once in Awake. shineFxGo is its single instance: it is created on first
    /// use, reparented to each new target and destroyed in OnDisable.
    /// </summary>
    private GameObject shineFxPrefab;
    private GameObject shineFxGo;
    /// <summary>
    /// Key into the story's ScenarioLines; it starts at 1 and PendingDoNextTalk raises it.
    /// </summary>
    private int currentDialogIndex = 1;

    /// <summary>
    /// The BoxCollider on BgMask. UpdateBgClip turns it on and ShowClickHint(true) turns it off.
    /// </summary>
    private BoxCollider maskCollider;

    private void Awake()
    {
        // If the asset is absent, the cast yields null and AttachShineFx creates no instance.
        shineFxPrefab = Resources.Load("VFX/UI/fx_ui_shine") as GameObject;
        maskCollider = BgMask.GetComponent<BoxCollider>();
    }

    private void OnDisable()
    {
        if (shineFxGo != null)
        {
            // The effect sits under the guide target rather than under this object, so it is
            // destroyed here. Clearing the reference makes AttachShineFx build a new one next
            // time.
            GameObject.Destroy(shineFxGo);
            shineFxGo = null;
        }
        AvatarMgr.ClearAvatars();
    }

    void AttachShineFx()
    {
        // A target at the scene root gets no shine effect, and an existing instance stays where it
        // was.
        if (targetTrans.parent == null)
        {
            return;
        }
        // The instance is created only once; later calls reuse and reparent it.
        if (shineFxGo == null && shineFxPrefab != null)
        {
            shineFxGo = GameObject.Instantiate(shineFxPrefab) as GameObject;
        }

        UpdateShineFxParam();
    }

    void UpdateShineFxParam()
    {
        // Parenting under the target makes the effect follow it. Assigning parent keeps world
        // scale, so localScale is reset to 1 afterwards. The effect's root also takes the target's
        // layer.
        shineFxGo.transform.parent = targetTrans;
        shineFxGo.transform.localPosition = UnityEngine.Vector3.zero;
        shineFxGo.transform.localScale = new Vector3(1f, 1f, 1f);
        shineFxGo.layer = targetTrans.gameObject.layer;
        // Particle size is the target width divided by 500. A 250-wide widget gives startSize 0.5.
        // Without a widget targetSize.x is used, so the 100-unit default gives 0.2.
        float targetWidth = (targetUIWidget != null) ? (float)targetUIWidget.width : targetSize.x;
        float bigWidth = 500f;
        ParticleSystem[] paSArray = shineFxGo.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem pas in paSArray)
        {
            pas.startSize = targetWidth / bigWidth;
        }
    }

    private void UpdateBgClip(Transform targetButton)
    {
        // targetButton must be non-null. Whether it has a UIWidget decides how position and size
        // are measured below.
        targetTrans = targetButton;
        targetUIWidget = targetButton.GetComponent<UIWidget>();

        // this is a fix for switching between 3D and UI. We need
        // to make the collider active again
        maskCollider.enabled = true;

        // Returning here also skips the shine effect, the mask tween, the talk refresh and the
        // drag setup. The previous target values stay in place.
        if (NBGuideFrame.Instance.nbGuide.PassType==(int)NGPassType.JustExec)
        {
            // do not set hint position, simply return and blur the whole screen
            return;
        }

        // Non-NGUI targets are projected from the main camera into UI space. SpriteRenderer.size
        // is scaled by 100 to match widget units. Any other target gets a fixed 100 by 100 box.
        if (targetUIWidget == null)
        {
            SpriteRenderer spriteRenderer = targetTrans.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                targetPos = GetUIPosition(targetButton.position);
                targetSize = spriteRenderer.size * 100f; // Sprite size -> UIWidget size
            }
            else
            {
                targetPos = GetUIPosition(targetButton.position);
                targetSize = new Vector2(100f, 100f);
            }
        }
        else if (App.Game.NewbieGuideMgr.ActiveNewbieGuide.PassType == (int)NGPassType.ExclusiveClick)
        {
            // fix second time breaks issue when click a button 2 steps in a row
            if (App.Game.NewbieGuideMgr.ActiveNewbieGuide.StateId == (int)NewbieGuideCfgMgr.State.State2)
            {
                // In State2 the widget is projected from world space, like a non-NGUI target,
                // instead of being measured relative to its panel.
                targetPos = GetUIPosition(targetButton.position);
            } else
            {
                targetPos = NGUITools.GetLocalPositionRelavtiveToPanel(targetUIWidget);
            }

            targetSize = new Vector2(targetUIWidget.width, targetUIWidget.height);
        }
        else
        {
            // Default for widgets: position relative to the widget's panel, size from the widget's
            // own width and height.
            targetPos = NGUITools.GetLocalPositionRelavtiveToPanel(targetUIWidget);
            targetSize = new Vector2(targetUIWidget.width, targetUIWidget.height);
        }
        // The order matters. The effect and the mask tween both read the target values computed
        // above, and RefreshTalk may advance the guide step as its last act.
        AttachShineFx();

        DoUpdateBgClip();

        RefreshTalk();


        // Drag steps reuse the click hint as a looping pointer from the target to the object named
        // in the active guide.
        if (App.Game.NewbieGuideMgr.ActiveNewbieGuide.PassType == (int)NGPassType.Drag)
        {
            string dragTargetName = App.Game.NewbieGuideMgr.ActiveNewbieGuide.dragTargetName;
            if (dragTargetName.Length == 0)
            {
                Logger.LogError("Error! Drag target name is empty");
                return;
            }

            GameObject pDragTargetObj = GameObject.Find(dragTargetName);
            if (pDragTargetObj == null)
            {
                Logger.LogError("Error! cannot find " + dragTargetName);
                return;
            }

            // The tween is added once and then kept. Curve keys (0,0) and (1,1) make the motion
            // linear over each one-second loop.
            TweenPosition pTween = ClickHint.gameObject.GetComponent<TweenPosition>();
            if (pTween == null)
            {
                pTween = ClickHint.gameObject.AddComponent<TweenPosition>();
                pTween.animationCurve = new AnimationCurve();
                pTween.animationCurve.AddKey(0 ,0);
                pTween.animationCurve.AddKey(1,1);
            }
            pTween.from = targetPos;
            pTween.to = GetUIPosition(pDragTargetObj.transform.position);
            // The drop object with this fixed name gets its end point shifted 150 units right and
            // 150 down.
            if (pDragTargetObj.name=="顾客")
            {
                pTween.to.x = pTween.to.x + 150;
                pTween.to.y = pTween.to.y - 150;
            }
            pTween.style = UITweener.Style.Loop;
            pTween.duration = 1;
            // Resetting before playing makes a tween reused from an earlier drag step restart from
            // the new from point.
            pTween.ResetToBeginning();
            pTween.PlayForward();
        }
    }

    /// <summary>
    /// Maps a world point into the UI root's space. Screen pixels are scaled so the screen spans
    /// manualHeight units tall and the matching width, then shifted so the screen centre is 0,0 and
    /// depth is dropped. Example: a 1920 by 1080 screen with manualHeight 720 gives width 1280.
    /// Screen point (1440, 270) scales to (960, 180), then shifts to (320, -180). The object named
    /// UI Root must exist and carry a UIRoot.
    /// </summary>
    Vector3 GetUIPosition(Vector3 pos3D)
    {
        Vector3 pos2D = Camera.main.WorldToScreenPoint(pos3D);

        float height = GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight;
        float width = height * Screen.width / Screen.height;

        pos2D.y = pos2D.y / Screen.height * height;
        pos2D.x = pos2D.x / Screen.width * width;

        return new Vector3(pos2D.x - width / 2, pos2D.y - height / 2, 0);
    }

    void SetName(string str)
    {
        // An empty string hides the whole name plate instead of showing a blank label.
        if (str.Length==0)
        {
            nameGroup.SetActive(false);
            return;
        }
        nameGroup.SetActive(true);
        nameLabel.text = str;
    }

    /// <summary>
    /// Shows a static portrait and a dialog bubble for one story line. type 0 is the player's own
    /// character. The two configured people types resolve through ids stored on the user. Any other
    /// value is used as a character id. A negative type leaves both portraits hidden.
    /// </summary>
    void ShowAvatar(int type, string text = "", bool bLeft = false,
                    int animationType = (int)AvatarAnimationType.GREETING,
                    int expressionType = (int)AvatarExpressionType.NORMAL,
                    int dialogType = (int)AvatarDialogType.UP)
    {
        bool isShowAvatar = false;
        DataSysUser DataUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // hide other button
        currentRoleId = type;
        // Both portraits are hidden first, so only the side chosen below is visible.
        avatarRight.gameObject.SetActive(false);
        avatarLeft.gameObject.SetActive(false);

        Sandbox.Character role = null;
        if (type == 0)
        {
            role = DataUser.viewUser.myCharacter;
        }
        else if (type == GameConfig.childhoodFriendPeopleType)
        {
            role = App.Game.World.GetCharacterByID(DataUser.viewUser.childhoodFriendId);
        }
        else if (type == GameConfig.foodAssoPeopleType)
        {
            role = App.Game.World.GetCharacterByID(DataUser.viewUser.foodAssoStuffId);
        } else 
        {
            role = App.Game.World.GetCharacterByID(type);
        }

        // The portrait is activated even when no character was found; it then keeps its previous
        // body and expression.
        if (bLeft)
        {
            if (type>=0)
            {
                avatarLeft.gameObject.SetActive(true);
                isShowAvatar = true;

                if (role!=null)
                {
                    avatarLeft.SetBodyParts(role.bodyParam, role.gender);
                    avatarLeft.SetEmotion(expressionType);
                }
            }
        }
        else
        {
            if (type >= 0)
            {
                avatarRight.gameObject.SetActive(true);
                isShowAvatar = true;

                if (role != null)
                {
                    avatarRight.SetBodyParts(role.bodyParam, role.gender);
                    avatarRight.SetEmotion(expressionType);
                }
            }
        }

        // Without a role the name stays as it was. RefreshTalk clears it before calling here, so
        // it ends up hidden.
        if (role != null)
        {
            if (role.bPlayer)
            {
                SetName("我");
            }
            else
            {
                SetName(role.GetFullName());
            }
        }

        // Main UI
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            // Main UI buttons are hidden while a portrait is up and shown when type is negative.
            MainUIFrame.Instance.ShowButtons(!isShowAvatar);
        }

        if (text.Length > 0)
        {
            // DOWN uses the lower bubble. Every other dialogType uses the upper one, which also
            // brings the main UI buttons back unless the shop browser frame is open.
            if (dialogType == (int)AvatarDialogType.DOWN)
            {
                avatarDialogDown.transform.parent.gameObject.SetActive(true);
                avatarDialogUp.transform.parent.gameObject.SetActive(false);
                avatarDialogDown.text = text;
            }
            else
            {
                avatarDialogDown.transform.parent.gameObject.SetActive(false);
                avatarDialogUp.transform.parent.gameObject.SetActive(true);
                avatarDialogUp.text = text;
                if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame) && 
                    !App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame))
                {
                    MainUIFrame.Instance.ShowButtons(true);
                }
            }
        }
        else
        {
            // Empty text hides both bubbles.
            avatarDialogDown.transform.parent.gameObject.SetActive(false);
            avatarDialogUp.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A variant that uses AvatarMgr's animated character for positive types instead of body parts.
    /// A negative animationType skips the feedback animation, but the expression always plays. The
    /// left or right portrait component is enabled rather than its object activated. Zero or
    /// negative types disable both. The bubble handling matches ShowAvatar, without the main UI
    /// calls.
    /// </summary>
    void ShowAvatarLive2D(int type, string text = "", bool bLeft = false,
                    int animationType = (int)AvatarAnimationType.GREETING,
                    int expressionType = (int)AvatarExpressionType.NORMAL,
                    int dialogType = (int)AvatarDialogType.UP)
    {
        if (type>0)
        {
            GameObject go = AvatarMgr.SetAvartarChar(type);
            if (go != null)
            {
                CharAnim2D anim2d = go.GetComponent<CharAnim2D>();

                if (animationType >= 0) anim2d.PlayFeedbackAnim(animationType);
                anim2d.PlayExpression(expressionType);
            }
            currentRoleId = type;

            if (bLeft)
            {
                avatarRight.enabled = false;
                avatarLeft.enabled = true;
            }
            else
            {
                avatarRight.enabled = true;
                avatarLeft.enabled = false;
            }
        }
        else if (type <= 0)
        {
            avatarRight.enabled = false;
            avatarLeft.enabled = false;
            currentRoleId = type;
        }

        if (text.Length > 0)
        {
            if (dialogType == (int)AvatarDialogType.DOWN)
            {
                avatarDialogDown.transform.parent.gameObject.SetActive(true);
                avatarDialogUp.transform.parent.gameObject.SetActive(false);
                avatarDialogDown.text = text;
            }
            else
            {
                avatarDialogDown.transform.parent.gameObject.SetActive(false);
                avatarDialogUp.transform.parent.gameObject.SetActive(true);
                avatarDialogUp.text = text;
            }
        }
        else
        {
            avatarDialogDown.transform.parent.gameObject.SetActive(false);
            avatarDialogUp.transform.parent.gameObject.SetActive(false);
        }
    }

    private void HideAvatar()
    {
        avatarRight.enabled = false;
        avatarDialogDown.enabled = false;
    }

    /// <summary>
    /// Shows the story line keyed by currentDialogIndex. If there is no line under that key, an
    /// exclusive-click step ends the story and asks the guide manager for its next step. Other pass
    /// types leave the screen as it is.
    /// </summary>
    private void RefreshTalk()
    {
        // no talk task, need to wait for other happens
        if (NBGuideFrame.Instance.storyID == 0)
        {
            return;
        }

        // can not find talk from a non-designed storyID
        if (NBGuideFrame.Instance.StoryConfig == null)
        {
            Logger.LogError("错误！引导UI的StoryConfig为空！storyID = " + NBGuideFrame.Instance.storyID);
            return;
        }
        // Cleared first, so a line whose role is not found shows no stale name.
        SetName("");

        Logger.LogNewbieGuide("---refresh talk " + currentDialogIndex);
        if (NBGuideFrame.Instance.StoryConfig.ScenarioLines.ContainsKey(currentDialogIndex))
        {
            int roleID = NBGuideFrame.Instance.StoryConfig.ScenarioLines[currentDialogIndex].RoleID;
            // The DialogID text is wrapped in NGUI colour markup, with [-] closing the colour.
            string dialogID = "[333333]" + NBGuideFrame.Instance.StoryConfig.ScenarioLines[currentDialogIndex].DialogID + "[-]";
            // LeftSide values above 1 put the portrait on the right; 0 and 1 put it on the left.
            bool bLeft = (NBGuideFrame.Instance.StoryConfig.ScenarioLines[currentDialogIndex].LeftSide > 1) ? false : true;
            int animationType = NBGuideFrame.Instance.StoryConfig.ScenarioLines[currentDialogIndex].AnimationType;
            int expressionType = NBGuideFrame.Instance.StoryConfig.ScenarioLines[currentDialogIndex].ExpressionType;
            int dialogType = NBGuideFrame.Instance.StoryConfig.ScenarioLines[currentDialogIndex].DialogType;
            ShowAvatar(roleID, dialogID, bLeft, animationType, expressionType, dialogType);
        }
        else if (NBGuideFrame.Instance.nbGuide.PassType == (int)NGPassType.ExclusiveClick)
        {
            Logger.LogNewbieGuide("---should do next step");
            DarkenWholeScreen();
            // Cleared before the step moves on, which may already start the next story.
            NBGuideFrame.Instance.StoryConfig = null;
            App.Game.NewbieGuideMgr.NextStep();
        }
    }

    /// <summary>
    /// Advances only the talk line. The guide step changes only when RefreshTalk runs out of lines
    /// on an exclusive-click step.
    /// </summary>
    void PendingDoNextTalk()
    {
        // do not call NextStep()
        currentDialogIndex++;
        RefreshTalk();
    }

    void NextTalk()
    {
        // Invoke finds the method by its name string, so PendingDoNextTalk must keep that exact
        // name.
        Invoke("PendingDoNextTalk", 0.05f);
    }

    /// <summary>
    /// Exclusive-click steps hide the hint and keep the mask collider on. Other steps show the
    /// hint, which turns the collider off. The mask then tweens its clear region to targetPos and
    /// targetSize.
    /// </summary>
    void DoUpdateBgClip()
    {
        if (NBGuideFrame.Instance.nbGuide.PassType==(int)NGPassType.ExclusiveClick)
        {
            ShowClickHint(false);
        }
        else
        {
            ShowClickHint(true);
        }

        BgMask.GetComponent<SwitchScreenClip>().StartTween(targetPos, targetSize);
    }

    void DarkenWholeScreen()
    {
        BgMask.GetComponent<SwitchScreenClip>().DarkenWholeScreen();
    }

    void ShowBgMask()
    {
        BgMask.SetActive(true);
    }

    /// <summary>
    /// Widget targets are matched by world position; other targets use targetPos as a local
    /// position in UI space. Hiding the hint leaves the collider as it was.
    /// </summary>
    public void ShowClickHint(bool bShow)
    {
        ClickHint.enabled = bShow;

        if (targetUIWidget != null)
        {
            ClickHint.transform.position = targetUIWidget.transform.position;
        }
        else
        {
            ClickHint.transform.localPosition = targetPos;
        }

        // if bShow is true, hide the mask collider
        if (bShow == true)
        {
            maskCollider.enabled = false;
        }
    }
}
