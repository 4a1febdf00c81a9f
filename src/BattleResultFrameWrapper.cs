/*
 * Builds the battle result screen once, in Awake: level conditions with their point rewards,
 * income, reputation, ingredients used and dishes not on the menu. InitLevelConditions also writes
 * newly earned stars and checker completions into the current shop's instance history and adds
 * points to pointsCurMonth. RefreshUI, which the frame requests on each activation, sets the grade
 * text and the congratulation effect from the battle's stars. SwitchToBuildMode closes the screen,
 * darkens it and, a second later, queues the building state behind a loading state.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResultFrameWrapper : GUIFrameWrapper
{
    public UILabel scores;
    public UILabel scoreHint;
    public UILabel btnReturnLabel;
    public BoxCollider bgCollider;
    public UIScrollView conditionScrollView;
    public UIGrid conditionGrid;
    public GameObject conditionPrefab;
    public GameObject vfx_Congrats;
    public UILabel lb_moneyEarned;
    public UILabel lb_reputationEarned;
    public UIGrid ingredientsUsed;
    public GameObject ingredientUsedPrefab;
    public UILabel ingredientCostLabel;
    public UILabel conditionCaptionLabel;

    public GameObject dishesNotOnMenuPrefab;
    public UIGrid dishesNotOnMenuGrid;

    public GameObject returnBtnGO;
    public UILabel returnBtnLabel;

    void Awake()
    {
        // A blank placeholder prefab puts every field right under the root; the section that is
        // hidden two levels up from dishesNotOnMenuGrid is made here so that hiding it does not
        // hide the UI Root.
        if (dishesNotOnMenuGrid.transform.parent == transform)
        {
            dishesNotOnMenuGrid.transform.parent = transform.Find("dishesNotOnMenu/scrollView");
        }
        // The background collider is switched off and the return button hidden, so the screen
        // cannot be left until PendingEnableBgCollider shows the button two seconds later.
        bgCollider.enabled = false;
        // The reputation label is written in separate cases: InitLevelConditions writes it for
        // non-daily battles, and InitIngredientsUsed only for BattleType_Daily.
        InitLevelConditions();
        InitIngredientsUsed();
        InitDishesNotOnMenu();
        // Only BattleType_Daily gets this label; BattleType_Daily_ReEnter takes the other branch,
        // even though InitLevelConditions treats it as daily.
        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
        {
            returnBtnLabel.text = "回家";
        }
        else
        {
            returnBtnLabel.text = "睡觉了";
        }

        returnBtnGO.SetActive(false);
        Invoke("PendingEnableBgCollider", 2f);
    }

    // Use this for initialization
    void Start()
    {
        // The toast appears only when customers were still queued at closing time and the queue
        // guide has not been played.
        if(BattleMgr.Instance.CustomersLeftInQueueWhenTimeOut && 
            !App.Game.NewbieGuideMgr.bCustomerQueuePlayed)
        {
            UIUtil.ShowToast("因为店铺打烊，还在排队的顾客很失望的离开了");
        }
    }

    void EnableCameraBlur()
    {
        UnityStandardAssets.ImageEffects.BlurOptimized blur = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        if (blur != null)
        {
            blur.enabled = true;
        }
    }

    void AddConditionItem(string text, bool bPass, bool bShowPass = true, bool bShowReward = false)
    {
        GameObject conditionGO = Instantiate(conditionPrefab) as GameObject;
        // bShowPass false hides the pass state, and bShowReward marks a row whose point was earned
        // in this battle.
        conditionGO.GetComponent<LevelConditionItem>().Init(bPass, text, bShowPass, bShowReward);
        conditionGO.transform.parent = conditionGrid.transform;
    }

    void InitLevelConditions()
    {
        DataSysUser userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // With bGoalReward off, no conditions are listed and no stars or points change.
        if (userSys.viewUser.bGoalReward == false)
        {
            conditionCaptionLabel.enabled = false;
            return;
        }

        InstanceConfig curInstanceConfig = BattleMgr.Instance.CurInstance;
        bool bDaily = (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter);
        ShopInstanceStatus curInstanceStatus = null;
        bool bStar = false;
        conditionCaptionLabel.enabled = false;
        if (bDaily)
        {
            conditionCaptionLabel.enabled = true;
            // The history record is matched by instance name. If none matches, the names are
            // logged and the method goes on with a null record, so stars and checker rewards are
            // not recorded.
            foreach (ShopInstanceStatus status in BattleMgr.Instance.CurrentShop.instanceHistory)
            {
                if (status.instanceName == BattleMgr.Instance.CurInstance.name)
                {
                    curInstanceStatus = status;
                    break;
                }
            }
            if (curInstanceStatus == null)
            {
                Logger.Log("error! " + BattleMgr.Instance.CurInstance.name);
                foreach(var his in BattleMgr.Instance.CurrentShop.instanceHistory)
                {
                    Logger.Log(his.instanceName);
                }
            }
            int starGot = BattleMgr.Instance.MyResult.Stars;
            // Stars are written back only when they rise: a record of 1 and a result of 3 gives 2
            // > 0, so the record becomes 3, while a result of 1 against a record of 2 leaves it.
            if (curInstanceStatus != null && BattleMgr.Instance.MyResult.Stars - curInstanceStatus.stars > 0)
            {
                bStar = true;
                curInstanceStatus.stars = starGot;
            }
        }

        for (int i = 0; i < curInstanceConfig.SuccessCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck check = curInstanceConfig.SuccessCheckers[i];
            bool bPass = false;
            bool bShowPass = true;
            string text = UIUtil.ConvertLevelConditionWithCurrentValue(check, out bPass);
            bool bReward = false;
            if (bDaily)
            {
                // In daily battles, each of the first three success checkers adds one point the
                // first time it passes, guarded by its completed flag; checkers past the third are
                // listed without a reward.
                if (i == 0)
                {
                    if (curInstanceStatus != null && !curInstanceStatus.checker1Completed && bPass)
                    {
                        curInstanceStatus.checker1Completed = true;
                        BattleMgr.Instance.CurrentShop.pointsCurMonth += 1;
                        bReward = true;
                    }
                }
                else if (i == 1)
                {
                    if (curInstanceStatus != null && !curInstanceStatus.checker2Completed && bPass)
                    {
                        curInstanceStatus.checker2Completed = true;
                        BattleMgr.Instance.CurrentShop.pointsCurMonth += 1;
                        bReward = true;
                    }
                }
                else if (i == 2)
                {
                    if (curInstanceStatus != null && !curInstanceStatus.checker3Completed && bPass)
                    {
                        curInstanceStatus.checker3Completed = true;
                        BattleMgr.Instance.CurrentShop.pointsCurMonth += 1;
                        bReward = true;
                    }
                }
                AddConditionItem(text, bPass, bShowPass, bReward);
            }
            else if (i == 0)
            {
                if (bPass)
                {
                    BattleMgr.Instance.CurrentShop.pointsCurMonth += 3;
                    lb_reputationEarned.text = "评定点数：+3";
                }
                else
                {
                    lb_reputationEarned.text = "评定点数：+0";
                }
            }
        }
        // Saving happens only when the star count rose; checker rewards alone do not trigger it
        // here.
        if (bDaily && bStar == true)
        {
            //also save
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        for (int i = 0; i < curInstanceConfig.FailureCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck check = curInstanceConfig.FailureCheckers[i];
            bool bPass = false;
            bool bShowPass = true;
            string text = UIUtil.ConvertLevelConditionWithCurrentValue(check, out bPass);
            // Failure checkers are listed for every battle type, and on give-up their pass state
            // is hidden.
            if(BattleMgr.Instance.MyResult.ResultType == BattleResult.FightResultType.giveup)
            {
                bShowPass = false;
            }
            AddConditionItem(text, bPass, bShowPass);
        }
    }

    public void PendingEnableBgCollider()
    {
        returnBtnGO.SetActive(true);
    }

    void RefreshUI()
    {
        // The grade comes from the star count: 3, 2 and 1 each get their own text, and anything
        // else, such as 0, gets the lowest.
        int starNum = (App.Game.GameStateMgr.ActiveState as BattleState).MyBattleMgr.MyResult.Stars;

        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
        {
            scoreHint.text = "关卡评定";
            if (starNum == 3)
            {
                scores.text = App.StringResCtrl.GetMutiText("A");
            }
            else if (starNum == 2)
            {
                scores.text = App.StringResCtrl.GetMutiText("B");
            }
            else if (starNum == 1)
            {
                scores.text = App.StringResCtrl.GetMutiText("C");
            }
            else
            {
                scores.text = App.StringResCtrl.GetMutiText("不合格");
            }
        }
        else
        {
            scoreHint.text = App.Game.World.GetLastDateTimeString() + " 营业情况";
            if (starNum == 3)
            {
                scores.text = App.StringResCtrl.GetMutiText("十全十美");
            }
            else if (starNum == 2)
            {
                scores.text = App.StringResCtrl.GetMutiText("渐入佳境");
            }
            else if (starNum == 1)
            {
                scores.text = App.StringResCtrl.GetMutiText("捉襟见肘");
            }
            else
            {
                scores.text = App.StringResCtrl.GetMutiText("入不敷出");
            }
        }

        if(starNum >= 1)
        {
            vfx_Congrats.SetActive(true);
        }


        // The PvP star counter is reset each time the grade is refreshed.
        BattleUtil.starsGotInPVPBattle = 0;
    }

    public void InitIngredientsUsed()
    {
        lb_moneyEarned.text = "获得收入：" + BattleState.Instance.MyStatics.GetTotalPay();

        List<IngredientStatics> ingredientsUsedList = BattleState.Instance.MyStatics.GetIngredientStatics();
        if(BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
        {
            // Reputation is customers served minus angry ones. A plus sign is added only above
            // zero, so 12 and 4 show +8, while 3 and 5 show -2 from the number's own sign.
            int reputationEarned = BattleState.Instance.MyStatics.GetCustomerServed() - BattleState.Instance.MyStatics.GetCustomerAngry();
            if (reputationEarned > 0)
            {
                lb_reputationEarned.text = "获得口碑：+" + reputationEarned;
            }
            else
            {
                lb_reputationEarned.text = "获得口碑：" + reputationEarned;
            }
            ingredientCostLabel.text = ingredientsUsedList.Count == 0 ? "消耗原料: 无" : "消耗原料";
        }

        foreach (IngredientStatics status in ingredientsUsedList)
        {
            IngredientConfig config = App.Game.GDHolder.GetIngredientConfig(status.Type);
            // Only meat, vegetable and seasoning kinds get a row; other ingredient kinds are left
            // out.
            if(config.kind == IngredientKind.meat || config.kind == IngredientKind.vegetbale || config.kind == IngredientKind.seasoning)
            {
                GameObject ingredientGO = Instantiate(ingredientUsedPrefab) as GameObject;
                ingredientGO.transform.parent = ingredientsUsed.transform;
                ingredientGO.GetComponent<IngredientUsedItem>().Init(config, status.Count);
                Logger.Log(config.name + ": " + status.Count);
            }
        }

        Vector2 panelSize = NGUITools.FindInParents<UIPanel>(ingredientsUsed.gameObject).GetViewSize();
        if (ingredientsUsed.arrangement == UIGrid.Arrangement.Horizontal && ingredientsUsed.pivot == UIWidget.Pivot.TopLeft)
        {
            Vector3 pos = ingredientsUsed.transform.localPosition;
            // Moves the grid a quarter of the panel's view width left of centre: an 800-wide view
            // gives x = -200.
            float newX = -panelSize.x * 0.25f;
            ingredientsUsed.transform.localPosition = new Vector3(newX, pos.y, pos.z);
        }
    }

    void InitDishesNotOnMenu()
    {
        foreach(var co in BattleMgr.Instance.CurInstance.customers)
        {
            // Each customer whose specialBehavior equals 7 adds an entry for the first dish it
            // wants.
            if(co.specialBehavior == 7)
            {
                GameObject pediaGO = Instantiate(dishesNotOnMenuPrefab) as GameObject;
                pediaGO.transform.parent = dishesNotOnMenuGrid.transform;
                pediaGO.transform.localPosition = Vector3.zero;
                pediaGO.transform.localScale = new Vector3(1f, 1f, 1f);
                pediaGO.GetComponent<PediaItem>().Initialized(co.dishesWanted[0], 3);
            }
        }

        if(dishesNotOnMenuGrid.transform.childCount == 0)
        {
            // With no entries, the grid's grandparent, the whole section, is hidden.
            dishesNotOnMenuGrid.transform.parent.parent.gameObject.SetActive(false);
        }
        Vector2 panelSize = NGUITools.FindInParents<UIPanel>(dishesNotOnMenuGrid.gameObject).GetViewSize();
        if (dishesNotOnMenuGrid.arrangement == UIGrid.Arrangement.Horizontal && dishesNotOnMenuGrid.pivot == UIWidget.Pivot.TopLeft)
        {
            Vector3 pos = dishesNotOnMenuGrid.transform.localPosition;
            float newX = -panelSize.x * 0.25f;
            dishesNotOnMenuGrid.transform.localPosition = new Vector3(newX, pos.y, pos.z);
        }
    }

    public void SwitchToBuildMode()
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BattleResultFrame, false);
        UIUtil.DarkScreenByScreenAnim();
        // The state change comes one second after the screen starts darkening.
        App.TimeClock.SetTimer(1.0f, SwithToMainAfterTime);
    }

    void SwithToMainAfterTime()
    {
        // The building state is queued as the waiting state first, then the loading state is
        // entered with "main" and ST_BUILDING as its target.
        App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_BUILDING, new BuildStateParam());
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("main", GameStateID.ST_BUILDING, true));
    }
}
