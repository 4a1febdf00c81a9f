/*
 * Drives one customer's scene object through its visit. Init builds a speech bubble: a take-out
 * variant with a sliding dish board, or a regular bubble from a static prefab that every instance
 * shares. For dine-in customers it also hooks the animation-finished event. After that,
 * OnStatusChange reacts to the Customer owner's state by walking in along the slot's in path,
 * walking out along its out path, or speaking before leaving. The iTween callbacks OnArriveWaitPos
 * and OnArriveExit hand control back to the owner, and Owner must be set before Init because Init
 * reads IsTakeOutOrder at once.
 */
using UnityEngine;
using System;

public class CustomerComp : MonoBehaviour {

	public String name;
	public Texture2D[] moods;
	public Vector3 waitPos;

	/// <summary>
	/// Backing field for MySlot; assign through the property so the slot's bTaken flag follows.
	/// </summary>
	private SceneSlot mySlot;

	private MeshRenderer faceRender;

	/// <summary>
	/// The game-logic customer this object shows; Update and OnStatusChange do nothing while it is
	/// null.
	/// </summary>
	private Customer    owner;

	/// <summary>
	/// Read only on the dine-in path of Init; take-out customers return before it is set.
	/// </summary>
	Char2D              charAnim;


    /// <summary>
    /// One prefab for every CustomerComp, loaded on first need; only the dine-in bubble uses it,
    /// while the take-out prefab is loaded on every Init call.
    /// </summary>
    private static GameObject dialog_bubble_prefab = null;
    /// <summary>
    /// Per-customer bubble instance, created once and reused when Init runs again.
    /// </summary>
    BubbleFrameWrapper dialog_bubble_wrapper = null;

    /// <summary>
    /// Must run after Owner is set. For take-out it builds the bubble on the first call and replays
    /// the board tween on later calls. That path returns without touching charAnim or event
    /// listeners. Otherwise it fetches Char2D, creates the tea bubble once and subscribes to
    /// motion-finished.
    /// </summary>
    public void Init()
    {
        // A blank placeholder prefab (or scene) is on the default layer; the character prefab and the
        // take-out screen were on layer 8, where a dropped dish looks for its customer.
        if (gameObject.layer == 0)
            gameObject.layer = 8;
        if (owner.IsTakeOutOrder)
        {
            GameObject prefab = App.ResourceMgr.LoadRes("UI/BubbleTakeOut") as GameObject;
            if (dialog_bubble_wrapper == null)
            {
                GameObject dialog_bubble = UnityEngine.Object.Instantiate(prefab) as GameObject;
                dialog_bubble_wrapper = dialog_bubble.GetComponent<BubbleFrameWrapper>();
                dialog_bubble_wrapper.owner = this;
                dialog_bubble.transform.parent = this.gameObject.transform;
                dialog_bubble.transform.localPosition = new Vector3(0.6f, -3f, 0);
                dishBoardTrans = dialog_bubble.transform.Find("dishBoard");

                // Height over width of the screen, e.g. a 1080x1920 portrait screen gives
                // 1920/1080 ≈ 1.78.
                float radio = 1f * Screen.height / Screen.width;
                takeOutDishBoardPos = Vector3.zero;
                if (radio >= 2)
                {
                    takeOutDishBoardPos = new Vector3(0, 455.0f, 0);
                }
                else
                {
                    if (radio < 1.4f)
                    {
                        takeOutDishBoardPos = new Vector3(0, 455.0f, 0);
                    }
                    else
                    {
                        takeOutDishBoardPos = new Vector3(0, 455.0f, 0);
                    }
                }

                dishBoardTrans.localPosition = takeOutDishBoardPos;

                TweenPosition tp = dishBoardTrans.GetComponent<TweenPosition>();
                // The board slides from 350 units left of its resting spot back to it: with (0,
                // 455, 0) it runs from (-350, 455, 0) to (0, 455, 0).
                tp.from = new Vector3(takeOutDishBoardPos.x - 350, takeOutDishBoardPos.y, takeOutDishBoardPos.z);
                tp.to = new Vector3(takeOutDishBoardPos.x, takeOutDishBoardPos.y, takeOutDishBoardPos.z);

                // Turns the bubble to face the same way as the main camera so it lies flat on
                // screen.
                dialog_bubble.transform.forward = Camera.main.gameObject.transform.forward;
                dialog_bubble_wrapper.gameObject.SetActive(false);
            }
            else
            {
                // On a repeat Init the board tween restarts from the beginning so the box slides
                // in again.
                TweenPosition tp = dishBoardTrans.GetComponent<TweenPosition>();
                tp.ResetToBeginning();
                tp.PlayForward();
                dialog_bubble_wrapper.gameObject.SetActive(false);
            }
            return;
        }

        charAnim = this.gameObject.GetComponent<Char2D>();
        if (charAnim == null)
        {
            // Only logged; Init goes on, and SetMoodTex, PlayFeedbackAnim and the event hooks skip
            // a missing Char2D.
            Logger.LogError("there is NO character on " + this.gameObject.name);
        }

        if (dialog_bubble_prefab == null)
            dialog_bubble_prefab = App.ResourceMgr.LoadRes("UI/BubbleTea") as GameObject;

        if (dialog_bubble_wrapper == null)
        {
            GameObject dialog_bubble = UnityEngine.Object.Instantiate(dialog_bubble_prefab) as GameObject;
            dialog_bubble_wrapper = dialog_bubble.GetComponent<BubbleFrameWrapper>();
            dialog_bubble_wrapper.owner = this;
            dialog_bubble.transform.parent = this.gameObject.transform;
            dialog_bubble.transform.localPosition = new Vector3(0.6f, -8.5f, 0);
            dialog_bubble.transform.forward = Camera.main.gameObject.transform.forward;
            dialog_bubble_wrapper.gameObject.SetActive(false);
        }

        // Subscribed only on the dine-in path; OnDestroy unsubscribes, and both skip when there is
        // no Char2D or animator.
        AddEventListener();
    }

	
	// Update is called once per frame
    void Update()
    {
        if (dialog_bubble_wrapper != null && owner != null)
        {
            // Each frame the bubble's mood follows the share of waiting time the owner reports as
            // left.
            dialog_bubble_wrapper.SetMood(owner.WaitTimeLeftRatio);
        }
    }

    void OnDestroy()
    {
        RemoveEventListener();
    }

    private void MoveToWaitPos()
    {
        // Without a slot there is no path, so nothing moves and the walk animation is not started.
        if (MySlot != null)
        {
            MoveAlongPath();

            charAnim.PlayAnimation(CharAnim2D.AnimType.AnimType_Walk);
        }
    }

    /// <summary>
    /// Copies the slot's in or out path nodes into an array and moves the object along them
    /// linearly over the slot's in or out duration. When the tween ends, iTween calls
    /// OnArriveWaitPos or OnArriveExit by name on this object. With no path set, nothing moves and
    /// neither callback fires.
    /// </summary>
    private void MoveAlongPath( bool bMoveIn = true)
    {
        iTweenPath path = null;
        if (bMoveIn)
            path = MySlot.in_path;
        else
            path = MySlot.out_path;
        Logger.LogBattle("move along " + MySlot.name);
        if ( path != null)
        {
            Vector3[] path3d = new Vector3[path.nodes.Count];
            for(int i=0;i<path.nodes.Count;++i)
            {
                path3d[i] = path.nodes[i];
            }

            if (bMoveIn)
            {
                // The completion callback is named by string, so renaming OnArriveWaitPos or
                // OnArriveExit stops arrival from being handled.
                iTween.MoveTo(gameObject, iTween.Hash("path", path3d, "orienttopath", false, "time", MySlot.in_duration, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "OnArriveWaitPos"));
            }
            else // move out
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", path3d, "orienttopath", false, "time", MySlot.out_duration, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "OnArriveExit"));
            }
        }
    }


    /// <summary>
    /// Reached at the end of the in path: stops walking, shows the order if there is one, then
    /// tells the owner to start waiting.
    /// </summary>
    void OnArriveWaitPos()
    {
        charAnim.PlayAnimation(CharAnim2D.AnimType.AnimType_Stop);
        if (owner.dishesWanted.Count > 0)
        {
            ShowDishesWanted();
        }
        owner.StartWait();
    }

    private void AddEventListener()
    {
        if (charAnim != null && charAnim.Anim != null)
        {
            charAnim.Anim.onMotionFinished += OnFeedbackAnimEnd;
        }
    }

    /// <summary>
    /// Runs whenever the animator finishes any motion; only in prepareToLeave does it flag that the
    /// pre-leave animation has played.
    /// </summary>
    void OnFeedbackAnimEnd()
    {
        if (owner.CurState == Customer.Status.prepareToLeave)
        {
            // start leaving
            owner.bAnimBeforeLeavePlayed = true;
        }
    }

    private void RemoveEventListener()
    {
        if (charAnim != null && charAnim.Anim != null)
        {
            charAnim.Anim.onMotionFinished -= OnFeedbackAnimEnd;
        }
    }

    /// <summary>
    /// Called after the owner's state changes and checks each state in turn; take-out customers
    /// leave without a parting line.
    /// </summary>
    public void OnStatusChange()
    {
        if (owner == null)
            return;

        if (owner.CurState == Customer.Status.moving)
        {
            MoveToWaitPos();
        }
        if (owner.CurState == Customer.Status.leaving)
        {
            Leave();
        }

        if(owner.CurState == Customer.Status.prepareToLeave)
        {
            if (!owner.IsTakeOutOrder)
                ShowTalkBeforeLeave();
        }

    }

    /// <summary>
    /// Acts only while a slot is held, so a repeat call does nothing. The out path is read from the
    /// slot before MySlot is cleared, because clearing it frees the slot and drops the reference
    /// the path comes from.
    /// </summary>
    public void Leave()
    {
        if(MySlot!=null)
        {
            MoveAlongPath(false);
            charAnim.PlayAnimation(CharAnim2D.AnimType.AnimType_Walk);
            charAnim.OnLeave();
            HideBubble();
            MySlot = null;
        }
    }

    /// <summary>
    /// Called by iTween at the end of the out path; setting deactive on the owner ends the visit.
    /// </summary>
    void OnArriveExit()
    {
        charAnim.PlayAnimation(CharAnim2D.AnimType.AnimType_Stop);
        Owner.SetState(Customer.Status.deactive);
    }

    public void RefreshDishesWanted()
    {
        if(owner.dishesWanted.Count>0)
        {
            ShowDishesWanted();
        }
    }

    public void RefreshAdditionalDishes()
    {
        if (owner.additionalDishesWanted.Count > 0)
        {
            ShowAdditionalDishes();
        }
    }

    /// <summary>
    /// Linear search of the owner's received dishes for a config id; false when the list is empty.
    /// </summary>
    bool HasGotDish(int id)
    {
        bool bFound = false;
        for (int i = 0; i < owner.dishesGot.Count; ++i)
        {
            if (Owner.dishesGot[i].Type == id)
            {
                bFound = true;
                break;
            }
        }
        return bFound;
    }

    /// <summary>
    /// Both forward to Char2D and do nothing when it was not found.
    /// </summary>
    public void SetMoodTex(int mood)
    {
        if (charAnim != null)
        {
            charAnim.SetFace(mood);
        }
    }

    public void PlayFeedbackAnim(int feedback)
    {
        if (charAnim != null)
        {
            charAnim.PlayFeedbackAnim(feedback);
        }
    }


    /// <summary>
    /// Shows the bubble with the wanted dishes, plus spicy and ripe levels when the owner has a
    /// config.
    /// </summary>
    void ShowDishesWanted()
    {
        dialog_bubble_wrapper.ShowDishBoard();
        if (dialog_bubble_wrapper != null)
        {
            dialog_bubble_wrapper.gameObject.SetActive(true);
            dialog_bubble_wrapper.ShowDishes(owner.dishesWanted);
            if (Owner.Config != null)
            {
                dialog_bubble_wrapper.SetSpicy(Owner.Config.spicy);
                dialog_bubble_wrapper.SetRipe(Owner.Config.ripe);
            }
        }
    }


    /// <summary>
    /// Like ShowDishesWanted for extra dishes, adding the gift label and the dish-board animation.
    /// </summary>
    void ShowAdditionalDishes()
    {
        dialog_bubble_wrapper.ShowDishBoard();
        if (dialog_bubble_wrapper != null)
        {
            dialog_bubble_wrapper.gameObject.SetActive(true);
            dialog_bubble_wrapper.giftLabel.enabled = true;
            dialog_bubble_wrapper.ShowDishes(owner.additionalDishesWanted);
            dialog_bubble_wrapper.DoDishBoardTS();
            if (Owner.Config != null)
            {
                dialog_bubble_wrapper.SetSpicy(Owner.Config.spicy);
                dialog_bubble_wrapper.SetRipe(Owner.Config.ripe);
            }
        }

    }


    public void HideBubble()
    {
        // Safe to call before Init; with no bubble nothing happens.
        if(dialog_bubble_wrapper!=null)
        {
            dialog_bubble_wrapper.gameObject.SetActive(false);
        }
    }

    /*
        显示金币效果
    */
    public void ShowPayVfx(int price)
    {
        // Maps the customer's world position into UI Root coordinates. Screen pixels are scaled to
        // the root's manual height, and width keeps the screen aspect. The result is then shifted
        // so the origin is the centre. E.g. manualHeight 1280 on a 1080x1920 screen gives width
        // 720; pixel (540, 960) becomes (360, 640), then (0, 0), before the +150/-150 offset.
        Vector3 uiPos = Camera.main.WorldToScreenPoint(transform.position);
        GameObject ui_root = GameObject.Find("UI Root");
        float height = ui_root.GetComponent<UIRoot>().manualHeight;
        float width = height * Screen.width / Screen.height;
        uiPos.y = uiPos.y / Screen.height * height;
        uiPos.x = uiPos.x / Screen.width * width;

        Vector2 screenPos = new Vector2(uiPos.x - width / 2, uiPos.y - height / 2);
        screenPos.x += 150;
        screenPos.y -= 150;

        GameObject vfxPrefab = Resources.Load("VFX/UI/fx_fly_coin") as GameObject;

        UIWidget ui_widget = BattleUIFrame.Instance.root.GetComponent<BattleUIFrameWrapper>().moneyIcon.GetComponent<UIWidget>();

        // Three coins fly on Bezier curves to the money icon over 2 seconds. Each gets a bend
        // point 50 to 149 units right and 51 to 100 units down from the start, plus a random delay
        // of up to half a second.
        const int vfx_count = 3;
        for (int i = 0; i < vfx_count; ++i)
        {
            int iFinished = 0;

            GameObject fx_coin = UnityEngine.Object.Instantiate(vfxPrefab) as GameObject;
            fx_coin.transform.parent = ui_root.transform;
            fx_coin.transform.localScale = new Vector3(1, 1, 1);
            BezierVFX2D flying_coin = fx_coin.AddComponent<BezierVFX2D>();
            flying_coin.startPosition = screenPos;
            flying_coin.anchorPoint = flying_coin.startPosition;
            flying_coin.anchorPoint.x += UnityEngine.Random.Range(50, 150);
            flying_coin.anchorPoint.y += UnityEngine.Random.Range(-100, -50);
            flying_coin.m_Duration = 2;
            flying_coin.bStartAtOnce = false;
            flying_coin.m_delay = UnityEngine.Random.Range(0, 0.5f);
            // The target sums the icon's local position with its parent's, so it matches coin
            // space only when the icon's grandparent sits at UI Root's origin with unit scale.
            flying_coin.endPosition = new Vector2(ui_widget.transform.localPosition.x + ui_widget.transform.parent.localPosition.x, ui_widget.transform.localPosition.y + ui_widget.transform.parent.localPosition.y);

            if (iFinished == 0)
            {
                // Each coin subscribes OnFlyEffectComplete, so money is credited as coins land,
                // with the amount the coin's event passes.
                flying_coin.OnFlyComplete += OnFlyEffectComplete;
            }
        }
    }

    /// <summary>
    /// Spawns the leave popup at the customer with "+money", or empty text when money is zero or
    /// less, then swaps the order in the bubble for a red heart.
    /// </summary>
    public void ShowLeaveEffect(int reputationDelta, int money)
    {
        GameObject vfxPrefab = Resources.Load("UI/CustomerLeaveEffect") as GameObject;
        if (vfxPrefab != null)
        {
            GameObject effect = UnityEngine.Object.Instantiate(vfxPrefab) as GameObject;
            effect.transform.position = gameObject.transform.position;
            effect.GetComponent<CustomerLeaveItem>().payMoney.text = (money <= 0 ? "" : ("+" + money.ToString()));


        }

        if (dialog_bubble_wrapper != null)
        {
            dialog_bubble_wrapper.HideDishes();
            dialog_bubble_wrapper.ShowRedHeart();
        }
    }

    void OnFlyEffectComplete(int price)
    {
        // update money here
        QuickParamMsg msg = new QuickParamMsg("BattleEarnMoneyMsg");
        msg._int = price;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }

    /// <summary>
    /// Picks one parting line. Feedback sets a base line: the great case switches to a complaint
    /// when the config's ripe is above 3, and the say-no case draws one of four lines via
    /// Range(0,4), which gives 0 to 3. Later checks override it in order: nothing wanted and
    /// nothing got, then dish not on the menu, then being beaten, which wins over all. Other
    /// feedback values leave the line empty unless an override applies.
    /// </summary>
    void ShowTalkBeforeLeave()
    {
        if (dialog_bubble_wrapper != null)
        {
            string talks = "";

            // talk about feedback
            Customer.Feedback fb = owner.CurFeedBack;
            switch (fb)
            {
                case Customer.Feedback.FAnim_Great:
                    talks = "味道还凑合吧";
                    if (owner.Config.ripe > 3)
                    {
                        talks = "怎么都是半生不熟的";
                    }
                    break;
                case Customer.Feedback.FAnim_Sayno:
                    talks = "差评差评";
                    int iRdm = UnityEngine.Random.Range(0,4);
                    if (iRdm == 0)
                    {
                        talks = "差评差评";
                    }
                    else if (iRdm == 1)
                    {
                        talks = "做的也太慢了";
                    }
                    if (iRdm == 2)
                    {
                        talks = "什么鬼，再也不来了";
                    }
                    if (iRdm == 3)
                    {
                        talks = "关门算了";
                    }
                    break;

            }



            if (owner.dishesWanted.Count == 0 && owner.dishesGot.Count == 0)
            {
                talks = "都好贵啊, 买不起";
            }


            if (owner.bShouldLeaveSinceDishNotOnMenu)
            {
                talks = "你们不卖这个啊";
            }

            if (owner.bBeaten)
            {
                talks = "啊啊，别打了，我这就走";
            }

            // The dish board is hidden so the line takes the order's place in the bubble.
            dialog_bubble_wrapper.HideDishBoard();
            dialog_bubble_wrapper.ShowDialog(talks);
        }
    }


    /// <summary>
    /// Plays the board tween backwards, sliding it 350 units left; dishBoardTrans is set only by
    /// the take-out path of Init.
    /// </summary>
    public void CloseTakeOutBox()
    {
        dishBoardTrans.GetComponent<TweenPosition>().PlayReverse();
    }
    /// <summary>
    /// About one second after the text appears, OnTalkVisible tells the owner it is on screen;
    /// Invoke calls it by name.
    /// </summary>
    public void ShowTalk(string s,bool bAutoHide = true)
    {
        if (dialog_bubble_wrapper != null)
        {
            dialog_bubble_wrapper.ShowDialog(s, bAutoHide);

            Invoke("OnTalkVisible", 1);
        }
    }

    void OnTalkVisible()
    {
        owner.OnTalkVisible();
    }


    /// <summary>
    /// Compares the customer's wanted spice with the dish's: wanted 3 against dish 2 gives the
    /// too-mild line, equal gives the just-right line, and a hotter dish gives the too-hot line.
    /// </summary>
    public void ShowDishSpicyTalk(Dish dish)
    {
        string talk = "";
        if(Owner.Config.spicy > dish.Spicy)
        {
            talk = "还行吧，不够辣";
        }
        else if(Owner.Config.spicy == dish.Spicy)
        {
            talk = "恰到好处";
        }
        else
        {
            talk = "我感觉要喷火了";
        }

        dialog_bubble_wrapper.ShowDialog(talk);
    }



    /// <summary>
    /// Pauses or resumes only the iTween walk on this object; the character animation is not
    /// touched.
    /// </summary>
    public void Pause(bool bPause)
    {
        if(bPause)
            iTween.Pause(this.gameObject);
        else
            iTween.Resume(this.gameObject);
    }


    public bool IsAnyTalkVisible()
    {
        return dialog_bubble_wrapper.IsAnyTalkVisible();
    }


    /// <summary>
    /// A click counts only when no widget other than UI Root is under the pointer, no exclusive
    /// guide click is active, the battle is running and the customer eats in. In beat mode each
    /// click raises beatTimes and toasts "count/max"; reaching maxBeatTimes calls GotBeaten, and
    /// clicks while bBeaten is true are ignored.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<UIRoot>() == null)
        {
            return;
        }

        if ( App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick )
        {
            return;
        }

        if (!BattleMgr.Instance.IsFighting())
            return;

        if (owner.IsTakeOutOrder)
            return;


        if( BattleMgr.Instance.bBeatCustomerMode && !owner.bBeaten)
        {
            owner.beatTimes++;
            App.SndMgr.Play("snd_open_bottle");
            UIUtil.ShowToast("驱赶 " + owner.MyCharacter.GetFullName() + " " + owner.beatTimes + "/" + owner.maxBeatTimes);
            if (owner.beatTimes >= owner.maxBeatTimes)
            {
                owner.GotBeaten();
            }
        }
    }



    public Customer Owner
    {
        get { return owner; }
        set { owner = value; }
    }

    /// <summary>
    /// Assigning a slot marks it taken and assigning null frees the previous one; assigning a
    /// different slot directly leaves the old one marked taken.
    /// </summary>
    public SceneSlot MySlot
    {
        get { return mySlot; }
        set
        {
            SceneSlot old = mySlot;
            mySlot = value;
            if (value != null)
            {
                mySlot.bTaken = true;
            }
            else
            {
                if (old != null)
                    old.bTaken = false;
            }
        }
    }

    /// <summary>
    /// Set only by the take-out path of Init.
    /// </summary>
    private Transform dishBoardTrans;

    /// <summary>
    /// Resting position of the take-out board, chosen from the screen ratio in Init.
    /// </summary>
    private Vector3 takeOutDishBoardPos;
}
