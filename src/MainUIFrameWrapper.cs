/*
 * Unity-side view for the main frame. MainUIFrame calls its methods by name through
 * CallWapperFunction, and it reads MainUIFrame.Instance back for the current day and the offered
 * wishes. Awake rearranges a placeholder prefab, and Start fills labels from the active BuildState
 * and user data, sets the stars and challenge button, runs the new-day check and hides locked
 * buttons. Wish lists are rebuilt by destroying the grid's children and instantiating one item per
 * wish, each tagged with its index, which comes back as a message parameter.
 */
using System.Collections.Generic;
using Sandbox;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class MainUIFrameWrapper : GUIFrameWrapper
{

    public UILabel currentShopLabel;
    public GameObject commonBtnGroup;
    public GameObject nextMonthBtnGroup;
    public roleImageNGUINew playerImg;
    public BoxCollider playerCollider;
    public UILabel challengeLevelLabel;
    public UIWidget infoGroup;
    public UILabel weatherLabel;
    public UILabel seasonLabel;
    public UILabel pointLabel;

    public UIWidget newDayGroup;
    public UIWidget wishGroup;
    public UIGrid wishGrid;
    public GameObject newWishItemPrefab;

    public GameObject currentWishesGroup;
    public UIGrid currentWishListGrid;


    public GameObject[] starsGroup;
    public GameObject cafeBtnGo;
    public GameObject cityBtnGo;
    public GameObject phoneBtnGo;
    public GameObject pediaBtnGo;

    /// <summary>
    /// Records whether Start showed the challenge button, so ShowButtons(true) brings it back only
    /// when a challenge exists.
    /// </summary>
    bool bChallengeBtnVisible;



    // Use this for initialization
    void Awake()
    {
        // A blank placeholder prefab puts every field right under the root; the prefab's challenge
        // button and current-wish panel, shown and hidden as the parents of challengeLevelLabel and
        // currentWishListGrid, are made here so that hiding them does not hide the whole frame, and
        // the offered wishes are put in the group that shows and hides them.
        if (challengeLevelLabel.transform.parent == transform)
        {
            wishGrid.transform.parent = wishGroup.transform;
            challengeLevelLabel.transform.parent = transform.Find("challengeBtn");
            currentWishListGrid.transform.parent = transform.Find("currentWishList");
            currentWishListGrid.transform.parent.gameObject.SetActive(false);
            // The prefab's start button (the day-1 guide's target "btn_start") opens the day.
            commonBtnGroup.transform.Find("btn_start").gameObject.AddComponent<QuickMsgItem>().msgname = "StartRunShopMsg";
        }
    }

	// Use this for initialization
	void Start ()
    {

        
        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        DataSysUser du = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // The block is looked up in the shop's own city. This requires the active state to be a
        // BuildState and the block to exist, because its name is read directly.
        Sandbox.CityBlock blockToShowDetail = App.Game.World.GetCityByID(state.currentShop.cityID).GetBlockByID(state.currentShop.blockID); 
        this.currentShopLabel.text = blockToShowDetail.blockName + "  " + state.currentShop.name;
		RefreshStemina();

        this.playerImg.SetBodyParts(du.viewUser.myCharacter.bodyParam, du.viewUser.myCharacter.gender);

        // The challenge button appears only when the current world effect lists challenge levels,
        // and its label is given fixed text.
        if (App.Game.World.currentWorldEffect.challengeLevels.Count > 0)
        {
            this.challengeLevelLabel.transform.parent.gameObject.SetActive(true);
            InstanceConfig ecfg = App.Game.GDHolder.GetInstanceConfig(App.Game.World.currentWorldEffect.challengeLevels[0]);
            this.challengeLevelLabel.text = "挑战!";
            bChallengeBtnVisible = true;

        }
        else
        {
            this.challengeLevelLabel.transform.parent.gameObject.SetActive(false);
            bChallengeBtnVisible = false;
        }

        
       
        bool hasWish = du.viewUser.wishes.Count > 0;
        currentWishesGroup.SetActive(hasWish);

        this.weatherLabel.text = UIUtil.GetWeatherString(App.Game.World.currentWeatherType);
        this.seasonLabel.text = UIUtil.GetSeasonString(App.Game.World.GetCurrentSeason());
        // Monthly points are shown only once bGoalReward is set; otherwise the label is emptied.
        this.pointLabel.text = du.viewUser.bGoalReward ? "本月评定点数：" + state.currentShop.pointsCurMonth : "";

        SetShopStars();

        // Runs on every Start, so a frame created on a new day triggers MainUIFrame.OnNewDay and
        // shows the new-day group.
        this.CheckNewDay();

       
        this.RefreshCommonBtnVisibility();
        
    
       
        return;
        
        
    }

    /// <summary>
    /// Only hides buttons whose feature is locked. An unlocked feature's button is left in whatever
    /// state it already has.
    /// </summary>
    void RefreshCommonBtnVisibility()
    {
        DataSysUser data = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (!data.viewUser.bCafe)
        {
            this.cafeBtnGo.SetActive(false);
        }
        if (!data.viewUser.bCity)
        {
            this.cityBtnGo.SetActive(false);
        }
        if (!data.viewUser.bCellPhone)
        {
            this.phoneBtnGo.SetActive(false);
        }
        if (!data.viewUser.bPedia)
        {
            this.pediaBtnGo.SetActive(false);
        }
    }

    /// <summary>
    /// Each star group is a whole rating, so all are hidden and the one at index stars is shown.
    /// With 3 groups and stars 2, group 2 shows; with stars 3 or more, none shows.
    /// </summary>
    void SetShopStars()
    {
        

        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;

        for (int i = 0; i < this.starsGroup.Length; i++)
        {
            this.starsGroup[i].SetActive(false);
        }

        if (state.currentShop.stars < this.starsGroup.Length)
        {
            this.starsGroup[state.currentShop.stars].SetActive(true);
        }
    }

    void CheckNewDay()
    {
        // Compares against the day stored by OnNewDay, which updates it, so the check fires once
        // per world day.
        if (MainUIFrame.Instance.currentDay != App.Game.World.day)
        {
            Logger.Log("new day begins!");

            MainUIFrame.Instance.OnNewDay();
            this.newDayGroup.gameObject.SetActive(true);

        }
        else
        {
            this.newDayGroup.gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
       
    }

    void RefreshStemina()
    {
        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;


        commonBtnGroup.SetActive(true);
        // The month can be ended by hand (NextMonthMsg) only once the stamina is used up.
        nextMonthBtnGroup.SetActive(ds.viewUser.stemina <= 0);
    }

    /// <summary>
    /// Called by name from MainUIFrame.OnActivated. MonoBehaviour.Invoke runs DoNextNBStep after 1
    /// second on either branch.
    /// </summary>
    void PendingDoNextNBStep()
    {
        float delay;
        if (App.Game.World.day == 4)
        {
            delay = 1;
        }
        else
        {
            delay = 1;
        }
        
        Invoke("DoNextNBStep", delay);
    }

    void DoNextNBStep()
    {
        
        App.Game.NewbieGuideMgr.NextStep();
    }

    

    /// <summary>
    /// The player collider is left unchanged while the guide frame is active. The offered-wish
    /// group shows only if offers exist, and the current-wish group only if the user holds wishes,
    /// even when bShow is true.
    /// </summary>
    void ShowButtons(bool bShow)
    {
        this.playerImg.gameObject.SetActive(bShow);
        commonBtnGroup.gameObject.SetActive(bShow);

        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame) == false)
        {
            playerCollider.enabled = bShow;
        }
        

        seasonLabel.enabled = bShow;
        weatherLabel.enabled = bShow;
        pointLabel.enabled = bShow;

        bool b = bShow && MainUIFrame.Instance.wishes2Choose != null && MainUIFrame.Instance.wishes2Choose.Count > 0;
        wishGroup.gameObject.SetActive(b);

        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        DataSysUser du = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        b = bShow && du.viewUser.wishes.Count > 0;
        currentWishesGroup.SetActive(b);

        if (this.bChallengeBtnVisible)
        {
            this.challengeLevelLabel.transform.parent.gameObject.SetActive(bShow);
        }

        // On showing, each button's TweenScale, or its TweenPosition when there is no scale tween,
        // gets zero duration and delay, so any replay completes at once. The points label is also
        // refreshed.
        if (bShow)
        {
            for (int i = 0; i < this.commonBtnGroup.transform.childCount; i++)
            {
                Transform t = this.commonBtnGroup.transform.GetChild(i);
                TweenScale ts = t.GetComponent<TweenScale>();
                if (ts != null)
                {
                    ts.duration = 0;
                    ts.delay = 0;
                }
                else
                {
                    TweenPosition tp = t.GetComponent<TweenPosition>();
                    if (tp != null)
                    {
                        tp.duration = 0;
                        tp.delay = 0;
                    }
                }


            }

            this.pointLabel.text = du.viewUser.bGoalReward ? "本月评定点数：" + state.currentShop.pointsCurMonth : "";
            

        }

    }

    /// <summary>
    /// Hides the offered wishes and closes the current-wish panel if it is open.
    /// </summary>
    void OnAddWish()
    {
        Logger.Log("OnAddWish");
        this.wishGroup.gameObject.SetActive(false);
        this.HideCurrentWishList();
    }

    void ShowWishes2Choose()
    {

        wishGroup.gameObject.SetActive(true);

        Logger.Log("ShowWishes2Choose ");
        List<GameObject> toDelete = new List<GameObject>();
        int i;
        // Children are collected, detached and then destroyed, because Unity's Destroy is deferred
        // to the end of the frame. Detaching first keeps Reposition below from counting the old
        // items.
        for (i = 0; i < this.wishGrid.transform.childCount; i++)
        {
            GameObject t = this.wishGrid.transform.GetChild(i).gameObject;
            toDelete.Add(t);
        }
        this.wishGrid.transform.DetachChildren();
        for (i = 0; i < toDelete.Count; i++)
        {
            GameObject.Destroy(toDelete[i]);
        }
        toDelete.Clear();

        for (i = 0; i < MainUIFrame.Instance.wishes2Choose.Count; i++)
        {
            GameObject go = Object.Instantiate(this.newWishItemPrefab) as GameObject;
            go.transform.parent = this.wishGrid.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);

            // The index i matches the wish's position in wishes2Choose and returns as p._int in
            // HandleClickWishItemMsg.
            go.GetComponent<QuickIntMsgItem>().msgData = i;
        }
        this.wishGrid.Reposition();

    }

    /// <summary>
    /// Toggles the panel: b is the opposite of its current state. Opening rebuilds one item per
    /// current wish and plays the tween from its start; closing snaps the panel back to the tween's
    /// from position. If the prefab fails to load, the panel opens empty but still plays the tween.
    /// </summary>
    void ShowCurrentWishList()
    {
        bool b = !this.currentWishListGrid.transform.parent.gameObject.activeSelf;

        TweenPosition tp = this.currentWishListGrid.transform.parent.GetComponent<TweenPosition>();
        tp.ResetToBeginning();

        this.currentWishListGrid.transform.parent.gameObject.SetActive(b);
        if (b)
        {
            List<GameObject> toDelete = new List<GameObject>();
            int i;
            for (i = 0; i < this.currentWishListGrid.transform.childCount; i++)
            {
                GameObject t = this.currentWishListGrid.transform.GetChild(i).gameObject;
                toDelete.Add(t);
            }
            this.currentWishListGrid.transform.DetachChildren();
            for (i = 0; i < toDelete.Count; i++)
            {

                GameObject.Destroy(toDelete[i]);
            }
            toDelete.Clear();


            GameObject prefab = Resources.Load("UI/CurWishItem") as GameObject;
            if (prefab != null)
            {
                DataSysUser du = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

                for (i = 0; i < du.viewUser.wishes.Count; i++)
                {
                    GameObject go = Object.Instantiate(prefab) as GameObject;
                    go.transform.parent = this.currentWishListGrid.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(0, 0, 0);

                    // The item's index into the user's wishes; it is sent back as p._int in
                    // HandleClickCurWishMsg.
                    go.GetComponent<QuickIntMsgItem>().msgData = i;

                    CurWishItem item = go.GetComponent<CurWishItem>();
                    RoleWish r = du.viewUser.wishes[i];
                    item.Init(r.cfg.name, r.bDone);
                }

                this.currentWishListGrid.Reposition();

               
            }

            tp.Play();
        }
        else
        {
            this.currentWishListGrid.transform.parent.localPosition = tp.@from;
        }
    }

    /// <summary>
    /// Toggles only when the panel is open, so calling it on a closed panel does nothing.
    /// </summary>
    void HideCurrentWishList()
    {
        if (this.currentWishListGrid.transform.parent.gameObject.activeSelf)
        {
            this.ShowCurrentWishList();
        }
    }
}
