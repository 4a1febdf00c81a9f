/*
 * Holds the player's view state in viewUser and applies the game rules to it: daily and monthly
 * ticks, simulated shop income and star ratings, menus built from learned skills and shop stock,
 * purchases, employees and player wishes. OnUpdateWorld and OnMonthPassed advance shops and
 * company cash. RefreshShopMenu relies on IsIngredientAndEquipmentReadyForDish, which recurses
 * through semi-product recipes, as do the equipment and ingredient list helpers. Changes to cash,
 * reputation, skills and upgrades feed UpdateRoleWishes, which advances the unexpired wishes that
 * GenerateWishes2Choose proposed and AddRoleWish stored. BuyNewEquipment and UpgradeEquipment act
 * on the shop selected in ShopBrowserFrame and check money before spending it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataSysUser : DataSys
{
    /// <summary>
    /// Creates an empty user view with a company object already attached, so viewUser.myCompany is
    /// not null right after construction.
    /// </summary>
    public DataSysUser(int id): base(id)
    {
        viewUser = new PBViewUser();
        viewUser.myCompany = new PBViewCompany();
    }

    /// <summary>
    /// Daily tick. It raises each ticket count to 1 only when it is used up, and leaves a count
    /// above 1 as it is. It clears the tiger machine daily total and the dating flag and ages shop
    /// effects. It then simulates a day of trade for each shop the player is not operating.
    /// </summary>
    public void OnUpdateWorld()
    {
        if (viewUser.challengeTickets <= 0)
        {
            viewUser.challengeTickets = 1;
        }
        if (viewUser.tigerMachineTickets <= 0)
        {
            viewUser.tigerMachineTickets = 1;
        }

        viewUser.tigerMachineTodayRewards = 0;
        viewUser.bDatingWithSomeone = false;

        foreach (PBViewShop shop in viewUser.myCompany.allShops)
        {
            // Expired effects are collected first and removed after the loop, because removing
            // from a List while foreach enumerates it throws InvalidOperationException. An effect
            // with daysLeft 1 drops to 0 and is removed the same day.
            List<PBShopEffect> toRemove = new List<PBShopEffect>();
            foreach (PBShopEffect effect in shop.effects)
            {
                effect.daysLeft -= 1;
                if (effect.daysLeft <= 0)
                {
                    toRemove.Add(effect);
                }
            }
            foreach(PBShopEffect eff in toRemove)
            {
                shop.effects.Remove(eff);
            }
        }

        //跟新每家门店的  lastDayIncome 和 lastDayDebt
        foreach (PBViewShop shop in viewUser.myCompany.allShops)
        {
            // Shops the player is operating now are skipped, so their lastDayIncome and
            // lastDayDebt keep their previous values.
            if(shop.bPlayerOperatingNow == false)
            {
                shop.lastDayIncome = 0;
                shop.lastDayDebt = 0;
                // A randomCoef of 1 adds no perturbation here, because the daily spread comes from
                // the separate ±20% factors below. For example, a flow of 0.5 gives
                // FloorToInt(45.0) = 45 customers.
                float flow = GetShopCustomerFlow(shop.id, 1f);
                int customerCount = Mathf.FloorToInt(90 * flow);
                //再加上道具提供的固定客流量
                int additionalCustomerFlowFromBuff = 0;
                // Only additionalCustomer effects add a fixed head count here;
                // additionalCustomerFlow effects are ratios applied inside GetShopCustomerFlow.
                // With 45 customers and a +10 effect the count becomes 55, and negative effects
                // cannot push it below 0.
                foreach (PBShopEffect effect in shop.effects)
                {
                    if(effect.effectType == ShopEffectType.additionalCustomer)
                    {
                        additionalCustomerFlowFromBuff += (int)effect.param1;
                    }
                }
                customerCount = Mathf.Max(0, customerCount + additionalCustomerFlowFromBuff);

                int customerMenuPrice = 5;

                int shopDebt = 2;

                // Each customer brings 5 of income and 2 of debt, so 55 customers give 275 and 110
                // before the random factor.
                shop.lastDayIncome = customerMenuPrice * customerCount;
                shop.lastDayDebt = shopDebt * customerCount;

                // Float Random.Range includes both ends, so each value is scaled independently by
                // a factor between 0.8 and 1.2 and then floored. For example, 275 with a draw of
                // 0.1 becomes FloorToInt(247.5) = 247.
                shop.lastDayIncome = Mathf.FloorToInt((1f - UnityEngine.Random.Range(-0.2f,0.2f)) * shop.lastDayIncome);
                shop.lastDayDebt = Mathf.FloorToInt((1f - UnityEngine.Random.Range(-0.2f, 0.2f)) * shop.lastDayDebt);
                //没有店长要扣钱
                if (shop.manager == null)
                {
                    // Integer division halves and rounds down, so 247 becomes 123. Only income is
                    // added to cash below; lastDayDebt is recorded on the shop but not subtracted
                    // from cash in this method.
                    shop.lastDayIncome = shop.lastDayIncome / 2;                 
                }
                viewUser.myCompany.cash += shop.lastDayIncome;

                // Reputation gains one point per customer, buff customers included, using the
                // count before the random factor. With no chef, 55 customers give 27.
                int reputationFromCustomers = customerCount;
                //没有大厨要扣效果
                if (shop.chef == null)
                {
                    reputationFromCustomers = reputationFromCustomers / 2;
                }
                shop.reputation += reputationFromCustomers;
            }
        }
    }

    /// <summary>
    /// Rent grows with the number of shops already owned. With 2 shops and a base rent of 100, the
    /// next shop costs (2 + 1) * 100 = 300.
    /// </summary>
    public int GetNewShopRent()
    {
        return (viewUser.myCompany.allShops.Count + 1) * GameConfig.buildingBaseRent;
    }

    /// <summary>
    /// 获取当日客流
    /// </summary>
    public float GetShopCustomerFlow(int shopId, float randomCoef)
    {
        // shopId must name one of the player's shops, since GetShop searches only
        // myCompany.allShops and the result is dereferenced at once. The flow is the sum of the
        // density, reputation and star terms, times the buff ratio, plus the world bonus. That
        // total is floored at 0 and then scaled by randomCoef.
        PBViewShop shop = GetShop(shopId);
        int blockPopulation = App.Game.World.GetCityByID(shop.cityID).GetBlockByID(shop.blockID).residentList.Count;

        //整个城市的平均人口密度
        float avgPopulationInCity = 1f * App.Game.World.CharacterList.Count / App.Game.World.citySize;
        //本区域的流量基础值：基础常数为5%
        //本参数与这个区域的居住密度相关
        float baseFlow = (1f * blockPopulation / avgPopulationInCity) * 0.05f;

        //口碑系数
        float reputationCoef = 0.3f * shop.reputation / 1000;
        //星级加成
        float starCoef = shop.stars * 0.07f ;

        //计算来自SKU的客流,比例
        float additionalCustomerFlowFromBuff = 0;
        //计算来自SKU的客流,绝对值
        float additionalFixedFlowFromBuff = 0;
        //道具buff提供的客流变化率
        foreach (PBShopEffect eff in shop.effects)
        {
            // An additionalCustomerFlow effect with param1 0.5 raises the ratio to 1.5; no other
            // effect type changes the ratio.
            if (eff.effectType == ShopEffectType.additionalCustomerFlow)
            {
                additionalCustomerFlowFromBuff += eff.param1;
            }
        }
        float finalFlowRatio = 1f + additionalCustomerFlowFromBuff;
        // Because the ratio is floored at 0, effects summing below -1 (say -1.3) zero the buffed
        // part instead of making it negative.
        finalFlowRatio = Mathf.Max(0f, finalFlowRatio);

        // Example: 1000 characters over a citySize of 100 give an average of 10, so a block with
        // 20 residents has baseFlow 20/10*0.05 = 0.1. Reputation 500 adds 0.3*500/1000 = 0.15 and
        // 2 stars add 0.14. The sum 0.39 times a ratio of 1.5 is 0.585, and the world effect's
        // additionalCustomerFlow is then added unscaled.
        float finalCustomerFlow = (baseFlow + reputationCoef + starCoef) * finalFlowRatio + App.Game.World.currentWorldEffect.additionalCustomerFlow;
        finalCustomerFlow = Mathf.Max(0f, finalCustomerFlow);
        // randomCoef is applied after the floor, so a zero flow stays zero. OnUpdateWorld passes
        // 1, and GetCustomerFlowRandomCoef supplies a 0.8–1.2 spread.
        finalCustomerFlow *= randomCoef;

        Logger.LogYellow("客流 " + finalCustomerFlow + " 扰动 " + randomCoef);
        Logger.LogYellow("基本客流 " + baseFlow);
        Logger.LogYellow("口碑加成 " + reputationCoef);
        Logger.LogYellow("星级加成 " + starCoef);
        Logger.LogYellow("buff百分比加成 " + finalFlowRatio);
        Logger.LogYellow("buff绝对值加成 " + additionalFixedFlowFromBuff);
        Logger.LogYellow("世界额外加成 " + App.Game.World.currentWorldEffect.additionalCustomerFlow);

        return finalCustomerFlow;
    }

    public float GetCustomerFlowRandomCoef()
    {
        // Float Range includes both ends, so the coefficient lies in [0.8, 1.2].
        return UnityEngine.Random.Range(0.8f, 1.2f);
    }

    /// <summary>
    /// A countdown in seconds that all instances share because it is static; a value of -1 means no
    /// countdown is running.
    /// </summary>
    public static int secToNxtClock = -1;

    /// <summary>
    /// Ticks secToNxtClock once per call outside the login and boot states; Delta is not read. A
    /// value of 2 goes to 1 on one call. On the next call it reaches 0 and the second check moves
    /// it straight to -1, so it never stays at 0 between calls.
    /// </summary>
    public void UpdataPerSec(int Delta)
    {
        if ((App.Game.GameStateMgr.ActiveState is LoginState) || (App.Game.GameStateMgr.ActiveState is BootState))
        {
            return; 
        }

        if (secToNxtClock > 0)
        {
            --secToNxtClock;
        }

        if (secToNxtClock == 0)
        {
            --secToNxtClock;
        }
    }

    /// <summary>
    /// The player state that every method here reads and changes; it is created in the constructor.
    /// </summary>
    public PBViewUser viewUser;

    public List<int> GetEquipmentUsedForDish(DishConfig dc)
    {
        // Collects the equipment ids a dish needs, expanding semi-product ingredients into the
        // equipment of their own recipe. Only ids added directly are deduplicated; lists returned
        // by the recursion are appended whole, so one id may appear more than once.
        List<int> eqList = new List<int>();

        foreach (DishConfig.ProductionStep step in dc.steps)
        {
            int ingId = step.ingredientID;
            int equipId = step.equipmentID;
            // Steps with neither an ingredient nor equipment are ignored. A step using a
            // semi-product contributes its sub-recipe's equipment instead of its own equipmentID.
            if (ingId == 0 && equipId == 0)
            {
                continue;
            }
            // When the ingredient has no config or is not a semi-product, the step's own equipment
            // id is recorded. That includes 0 for a step that has an ingredient but no equipment.
            IngredientConfig ingCfg = App.Game.GDHolder.GetIngredientConfig(ingId);
            if (ingCfg != null && ingCfg.kind == IngredientKind.semiProduct)
            {
                DishConfig semiDish = App.Game.GDHolder.GetSemiDishConfig(ingId);
                eqList.AddRange(GetEquipmentUsedForDish(semiDish));
            }
            else
            {
                if (!eqList.Contains(equipId))
                {
                    eqList.Add(equipId);
                }
            }
        }

        return eqList;
    }

    public List<int> GetIngredientUsedForDish(DishConfig dc)
    {
        // Same walk as GetEquipmentUsedForDish, but for ingredients: steps with ingredient 0 are
        // skipped, semi-products are replaced by their sub-recipe's ingredients, and only direct
        // ids are deduplicated.
        List<int> igList = new List<int>();

        foreach (DishConfig.ProductionStep step in dc.steps)
        {
            int ingId = step.ingredientID;
            if(ingId == 0)
            {
                continue;
            }
            // Every nonzero ingredient id needs a config here, since its kind is read without a
            // null check.
            if (App.Game.GDHolder.GetIngredientConfig(ingId).kind == IngredientKind.semiProduct)
            {
                DishConfig semiDish = App.Game.GDHolder.GetSemiDishConfig(ingId);
                igList.AddRange(GetIngredientUsedForDish(semiDish));                                   
            }
            else
            {
                if (!igList.Contains(ingId))
                {
                    igList.Add(ingId);
                }
            }
        }

        return igList;
    }

    /// <summary>
    /// 判断当前门店的库存中，是否存在原材料以及设备
    /// </summary>
    public bool IsIngredientAndEquipmentReadyForDish(DishConfig dc, PBViewShop shop)
    {
        // Starts true, so a dish with no steps counts as ready; the first step that fails sets it
        // false and stops the loop.
        bool bReady = true;

        foreach (DishConfig.ProductionStep step in dc.steps)
        {
            int ingId = step.ingredientID;
            int equipId = step.equipmentID;

            // A step passes when the shop holds the ingredient. If the ingredient is missing and
            // is a semi-product, the step passes when its sub-recipe is itself ready with this
            // shop's stock. Either way, the step's own equipment must also be present.
            bool ok = DataSysShop.ShopGotIngredient(ingId, shop);
            bool eok = DataSysShop.ShopGotEquipment(equipId, shop);

            IngredientConfig ingCfg = App.Game.GDHolder.GetIngredientConfig(ingId);

            if (!ok)
            {
                if (ingCfg == null)
                {
                    Logger.LogError("找不到原料 " + ingId);
                }
                else
                {
                    if (ingCfg.kind == IngredientKind.semiProduct)
                    {
                        DishConfig semiDish = App.Game.GDHolder.GetSemiDishConfig(ingId);
                        ok = IsIngredientAndEquipmentReadyForDish(semiDish,shop);
                    }
                }
            }

            // Held meat, vegetable and seasoning ingredients also need a slotID above 0; holding
            // them without a slot fails the step.
            if(ok && ingCfg != null)
            {
                if (ingCfg.kind == IngredientKind.meat || ingCfg.kind == IngredientKind.vegetbale || ingCfg.kind == IngredientKind.seasoning)
                {
                    PBViewShopIngedient ig = DataSysShop.GetShopIngredient(ingId, shop);
                    if(ig.slotID <= 0)
                    {
                        ok = false;
                    }
                }
            }

            if (!ok || !eok)
            {
                bReady = false;
                break;
            }
        }

        return bReady;
    }

    public int GetDishBasePrice(DishConfig dc)
    {
        int basePrice = 0;
        //成品的基础价格
        ObjectLevelConfig lvCfg = App.Game.GDHolder.GetObjectLevelConfig(dc.id, 1);
        if(lvCfg == null)
        {
            Logger.LogError("找不到物品的等级数据 " + dc.id);
        }
       
        // The price is the dish's own level-1 basePrice plus the level-1 basePrice of each step
        // ingredient that has an ingredient config. For example, a dish at 30 with ingredients at
        // 5 and 8 gives 43. Semi-products count at their own price, not their recipe's, and an
        // ingredient used in two steps is added twice.
        basePrice = lvCfg.basePrice;
        //原料的基础价格求和
        foreach (DishConfig.ProductionStep step in dc.steps)
        {
            int ingId = step.ingredientID;
            if (ingId > 0 && App.Game.GDHolder.GetIngredientConfig(ingId) != null)
            {
                lvCfg = App.Game.GDHolder.GetObjectLevelConfig(ingId, 1);
                if (lvCfg == null)
                {
                    Logger.LogRed("错误！ 无法找到物品 " + ingId + "，等级1 对应的等级数据");
                }                               
                basePrice += lvCfg.basePrice;
            }
        }

        return basePrice;
    }

    /// <summary>
    /// 每天根据橱柜的原材料 刷新菜单
    /// </summary>
    public void RefreshShopMenu(PBViewShop shop)
    {
        // A null shop leaves the menu unchanged.
        if(shop == null)
        {
            return;
        }

        //根据玩家学会的技能，可用的菜 填充 菜单，检查菜单设备、配料需求
        List<PBViewDish> tmp_dishes = new List<PBViewDish>();
        //得到当前玩家拥有的技能
        List<int> availableDishIds = new List<int>();
        // The candidates are every dish listed by the player's learned skills; a skill id with no
        // config is logged and skipped.
        foreach (int skId in viewUser.myCharacter.skills)
        {
            SkillConfig skc = App.Game.GDHolder.GetSkillConfig(skId);
            if (skc != null)
            {
                availableDishIds.AddRange(skc.dishes);
            }
            else
            {
                Logger.LogError("无法找到技能配置 " + skId);
            }
        }
        //根据技能列表，找到可以制作的菜
        List<int> toOfferDishIDs = new List<int>();
        foreach (int dishId in availableDishIds)
        {
            DishConfig dc = App.Game.GDHolder.GetDishConfig(dishId);
            // Only finished dishes of this shop's type qualify, so semi-products never reach a
            // menu. A dish whose ingredients or equipment are not ready is left off and logged.
            if (dc != null && dc.shopID == shop.type && dc.bSemiProduct == false)
            {
                if(!IsIngredientAndEquipmentReadyForDish(dc,shop))
                {
                    Logger.Log("制作" + dc.name + "的条件不满足");
                    continue;
                }

                PBViewDish d = new PBViewDish();
                // Each menu dish gets a generated local id, which a queued price change names.
                d.id = SysUtil.GenFakeServerID();
                d.type = dc.id;
                d.name = dc.name;
                d.basePrice = GetDishBasePrice(dc);
                d.price = d.basePrice;
                d.bNew = true;

                // A dish already on the menu keeps its earlier price and id across refreshes,
                // while basePrice is recomputed every time.
                for (int i = 0; i < shop.dishesOnMenu.Count; ++i)
                {
                    PBViewDish dTmp = shop.dishesOnMenu[i];
                    if (dTmp.type == d.type)
                    {
                        d.price = dTmp.price;
                        d.id = dTmp.id;
                        break;
                    }
                }
                //如果条件满足，则添加菜单
                tmp_dishes.Add(d);
                toOfferDishIDs.Add(dc.id);
            }
        }

        // bNew stays true only for dishes that were not on the previous menu. A matching type
        // clears the flag on both the old and the new object, and the old objects are then dropped
        // by Clear.
        foreach (PBViewDish dmenu in shop.dishesOnMenu)
        {
            for (int i = 0; i < tmp_dishes.Count; ++i)
            {
                if (tmp_dishes[i].type == dmenu.type)
                {
                    dmenu.bNew = false;
                    tmp_dishes[i].bNew = false;
                    break;
                }
            }
        }

        // The menu is replaced wholesale, so a dish that is no longer ready disappears from it.
        shop.dishesOnMenu.Clear();
        shop.dishesOnMenu.AddRange(tmp_dishes);
        shop.dishesPossbileButNotOnMenu.Clear();

        // This list gets every skill dish id that was not offered, including dishes of other shop
        // types and semi-products, not only those blocked by missing stock.
        foreach (int id in availableDishIds)
        {
            if (!toOfferDishIDs.Contains(id))
            {
                shop.dishesPossbileButNotOnMenu.Add(id);
            }
        }
    }

    public int GetRandomDishNotOnMenu(PBViewShop shop)
    {
        // Integer Range excludes its max, so each index from 0 to Count-1 is equally likely; the
        // list must not be empty.
        int rand = UnityEngine.Random.Range(0, shop.dishesPossbileButNotOnMenu.Count);
        return shop.dishesPossbileButNotOnMenu[rand];
    }

    public void OnMonthPassed()
    {
        // Monthly tick. It refills stamina to the monthly maximum and charges each shop's
        // accumulated thisMonthDebt to company cash. It resets the monthly totals and moves
        // pointsCurMonth into pointsLastMonth, which DecideCafeStar later rates.
        viewUser.stemina = GameConfig.maxSteminaPerMonth;

        foreach (PBViewShop shop in viewUser.myCompany.allShops)
        {
            viewUser.myCompany.cash -= shop.thisMonthDebt;
            shop.thisMonthIncome = 0;
            shop.thisMonthDebt = 0;

            shop.pointsLastMonth = shop.pointsCurMonth;
            shop.pointsCurMonth = 0;
        }
        
    }

    /// <summary>
    /// 行动力是否满足需求
    /// </summary>
    public bool CostStemina(int cost = 1)
    {
        // Deducts only when enough stamina remains, and spending all of it is allowed (3 of 3
        // leaves 0). On failure nothing is deducted and a toast is shown.
        if (viewUser.stemina - cost >= 0)
        {
            viewUser.stemina -= cost;
        }
        else
        {
            UIUtil.ShowToast("本月的行动力已经不足！");
            return false;
        }
        return true;
    }

    public bool CheckEnoughMoney(int cost)
    {
        // Only checks and deducts nothing, so callers follow it with CostMoney; cash exactly equal
        // to the cost passes.
        if (viewUser.myCompany.cash < cost)
        {
            UIUtil.ShowToast("糟糕，钱不够了");
            App.SndMgr.Play("snd_error", false);
            return false;
        }
        return true;
    }

    public void CostMoney(int cost)
    {
        // Subtracts without any balance check, so callers run CheckEnoughMoney first; unlike
        // MakeMoney it does not touch wishes.
        viewUser.myCompany.cash -= cost;
    }

    public void AddBagItem(Market.goodsItem item)
    {
        // The item goes into the character's bag, not a shop; BuyItems uses this for
        // non-ingredient purchases.
        viewUser.myCharacter.AddItemInBag(item.type, item.count);
    }

    public void GotoABuilding(int blockID, int buildingId)
    {
        // Moves the player by overwriting both location ids; the city is not changed here.
        viewUser.myCharacter.currentLocation.blockID = blockID;
        viewUser.myCharacter.currentLocation.buildingID = buildingId;
    }

    /// <summary>
    /// 玩家是否已经雇佣了某人
    /// </summary>
    public bool IsPlayerEmployee(int id)
    {
        bool bIsEmployee = false;

        // Scans the whole list without stopping early, and the result is true if any employee
        // matches.
        foreach (PBViewEmployee emp in viewUser.myCompany.allEmployees)
        {
            if (id == emp.characterId)
            {
                bIsEmployee = true;
            }
        }

        return bIsEmployee;
    }

    public PBViewEmployee GetEmployee(int characterId)
    {
        foreach (PBViewEmployee emp in viewUser.myCompany.allEmployees)
        {
            if (characterId == emp.characterId)
            {
                return emp;
            }
        }
        return null;
    }

    /// <summary>
    /// 雇佣这个人
    /// </summary>
    public void EmploySomeone(int id,int salary)
    {
        // Hiring someone already employed is ignored. A new hire gets no shop (-1), morale 100 and
        // the given salary, and the id must exist in the world for the name lookup.
        if (!IsPlayerEmployee(id))
        {
            PBViewEmployee emp = new PBViewEmployee();
            emp.characterId = id;
            emp.name = App.Game.World.GetCharacterByID(id).GetFullName();
            emp.shopId = -1;
            emp.current_moral = 100;
            emp.current_salary = salary;

            viewUser.myCompany.allEmployees.Add(emp);
        }
    }

    /// <summary>
    /// 将某个员工安排到某家门店
    /// </summary>
    public bool AssignEmployee2Shop(int employeeId, int shopId)
    {
        // The employee must already be hired, since GetEmployee returns null otherwise. Returns
        // false without any change when the employee is already at that shop.
        PBViewEmployee emp = GetEmployee(employeeId);
        if(emp.shopId == shopId)
        {
            return false;
        }
        emp.shopId = shopId;
        return true;
    }

    public PBViewShop GetShop(int id)
    {
        foreach (PBViewShop shop in viewUser.myCompany.allShops)
        {
            if (shop.id == id)
            {
                return shop;
            }
        }
        return null;
    }
    
    public bool IsSkillLearned(int id)
    {
        if (viewUser.myCharacter.skills.Contains(id))
        { 
            return true;
        }
        return false;
    }

    public void OnSkillLearned(int id)
    {
        // The skill id is not used; each call counts as one learned skill for any open skill wish.
        UpdateRoleWishes(RoleWishCategory.skill, 1);
    }

    public void MakeMoney(int delta)
    {
        // Adds to cash and advances money wishes by the same delta, so a negative delta lowers
        // their progress.
        viewUser.myCompany.cash += delta;
        UpdateRoleWishes(RoleWishCategory.money, delta);
    }

    public void ChangeReputation(PBViewShop shop, int delta)
    {
        // Reputation is clamped at 0, but wishes and battle stats receive the raw delta: a
        // reputation of 5 with delta -10 ends at 0 while -10 is reported. Outside the battle state
        // only the shop value changes.
        shop.reputation += delta; Logger.Log("增加口碑" + delta);
        if (shop.reputation < 0)
        {
            shop.reputation = 0;
        }
        if (App.Game.GameStateMgr.IsBattleState())
        {
            UpdateRoleWishes(RoleWishCategory.reputation, delta);
            BattleState.Instance.MyStatics.OnReputationChange(delta);
        }
    }

    public bool BuyNewEquipment(int equipId)
    {
        // Buying uses the level-1 config, and its upgradeCost serves as the purchase price. The
        // new equipment goes to the shop currently selected in ShopBrowserFrame, so that frame
        // must have a selection.
        ObjectLevelConfig lvCfg = App.Game.GDHolder.GetObjectLevelConfig(equipId,1);
        if(lvCfg == null)
        {
            Logger.LogError("无法找到物品配置 " + equipId);
            return false;
        }
        //检查金钱是否够用
        if (!CheckEnoughMoney(lvCfg.upgradeCost))
        {
            return false;
        }
        PBViewShopEquipment equip = new PBViewShopEquipment();
        equip.type = equipId;
        equip.level = 1;

        ShopBrowserFrame.Instance.SelectedShop.equipments.Add(equip);

        CostMoney(lvCfg.upgradeCost);
        //购买完后刷新一下菜单
        RefreshShopMenu(ShopBrowserFrame.Instance.SelectedShop);
        UIUtil.ShowToast("购买成功！");

        // The newbie guide advances only while it is running during year 1, month 1.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }

        return true;
    }

    public bool UpgradeEquipment(int equipId, int nextLv)
    {
        // nextLv selects the config for the target level, and its upgradeCost is the price
        // charged.
        ObjectLevelConfig lvCfg = App.Game.GDHolder.GetObjectLevelConfig(equipId, nextLv);
        if (lvCfg == null)
        {
            Logger.LogError("无法找到物品配置 " + equipId);
            return false;
        }
        //检查金钱是否够用
        if (!CheckEnoughMoney(lvCfg.upgradeCost))
        {
            return false;
        }
        // The storage object is not in the equipment list. Upgrading it raises storageLv and takes
        // the grid count from the level's outputCount and the capacity from its basePrice.
        if (equipId == GameConfig.storageObjectId)
        {
            CostMoney(lvCfg.upgradeCost);
            ShopBrowserFrame.Instance.SelectedShop.storageLv += 1;
            ShopBrowserFrame.Instance.SelectedShop.storageGridsCount = lvCfg.outputCount;
            ShopBrowserFrame.Instance.SelectedShop.storageCapacity = lvCfg.basePrice;
            UIUtil.ShowToast("升级成功！");
        }
        else
        {
            // Only the first equipment of this type is raised one level and paid for.
            foreach (PBViewShopEquipment equip in ShopBrowserFrame.Instance.SelectedShop.equipments)
            {
                if (equip.type == equipId)
                {
                    equip.level += 1;
                    CostMoney(lvCfg.upgradeCost);
                    UIUtil.ShowToast("升级成功！");
                    if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
                    {
                        App.Game.NewbieGuideMgr.NextStep();
                    }
                    break;
                }
            }
        }
        // The upgrade wish is advanced after either branch.
        UpdateRoleWishes(RoleWishCategory.upgrade, 1);
        return true;
    }

    /// <summary>
    /// Lowers market stock for each cart line, then delivers the goods: into the shop's ingredients
    /// when bIngredient is true, otherwise into the player's bag. Money is not handled here.
    /// </summary>
    public void BuyItems(PBViewShop shop, List<Market.goodsItem> items, bool bIngredient = true)
    {
        foreach (Market.goodsItem cartItem in items)
        {
            // The phone buys before any market frame has opened; its goods are the market's ingredients.
            foreach (Market.goodsItem good in MarketFrame.Instance.Goods2Sell ?? App.Game.Market.IngredientGoodsItems)
            {
                // Goods match on category, type and level, and every matching good is reduced by
                // the cart count.
                if (good.category == cartItem.category && good.type == cartItem.type && good.level == cartItem.level)
                {
                    good.count -= cartItem.count;
                }
            }
        }

        if (bIngredient)
        {
            foreach (Market.goodsItem item in items)
            {
                // Ingredients merge with existing stock of the same type and level, and a new
                // entry is made only when none matches; buying 5 of a type held as 3 at that level
                // gives 8. The type is then passed to shopping wishes, which complete when it
                // equals their param1.
                bool bFound = false;
                for (int i = 0; i < shop.ingredients.Count; ++i)
                {
                    PBViewShopIngedient igd = shop.ingredients[i];
                    if (igd.type == item.type && igd.level == item.level)
                    {
                        bFound = true;
                        igd.count += item.count;
                    }
                }
                if (!bFound)
                {
                    PBViewShopIngedient newIngredient = new PBViewShopIngedient();
                    newIngredient.type = item.type;
                    newIngredient.level = item.level;
                    newIngredient.count = item.count;
                    shop.ingredients.Add(newIngredient);
                }
                //完成心愿：购买一种商品
                UpdateRoleWishes(RoleWishCategory.shopping, item.type);               
            }
        }
        else
        {
            foreach (Market.goodsItem item in items)
            {
                AddBagItem(item);
            }
        }       
    }

    public void CheckWishExpire()
    {
        // dayPasses grows on every call, expired or not. A wish expires once dayPasses exceeds its
        // dayz, so with dayz 3 it expires on the fourth call.
        foreach (RoleWish cw in viewUser.wishes)
        {
            cw.dayPasses += 1;
            if (cw.bExpired == false)
            {
                if (cw.dayPasses > cw.cfg.dayz)
                {
                    cw.bExpired = true;
                }
            }
        }
    }

    public void RemoveWish(RoleWish wish)
    {
        viewUser.wishes.Remove(wish);
    }

    public void GetWishReward(RoleWish wish)
    {
        // Only a reward1 of kind mana is granted, and the wish is removed in every case.
        if (wish.cfg.reward1 == RoleWishReward.mana)
        {
            viewUser.mana += wish.cfg.rewardCount1;
            UIUtil.ShowCompeleteToast("恭喜获得 " + wish.cfg.rewardCount1 + " 魔力值");
        }
        viewUser.wishes.Remove(wish);
    }

    public List<RoleWishConfig> GenerateWishes2Choose()
    {
        List<RoleWishConfig> result = new List<RoleWishConfig>();

        // Returns an empty list when Sandbox.World.Dice(50) is true or when player wishes are not
        // yet unlocked.
        if (Sandbox.World.Dice(50))
        {
            return result;
        }

        if (!viewUser.bPlayerWish)
        {
            return result;
        }
        // Integer Range excludes its max, so 1 or 2 wishes are offered, and both draws may pick
        // the same config.
        int num = UnityEngine.Random.Range(1, 2 + 1);

        for (int i = 0; i < num; ++i)
        {
            // Adding 1 to max makes RoleWishCategory.max itself possible. The chosen category's
            // wish list must be non-empty for the index draw below.
            int randCategory = UnityEngine.Random.Range(RoleWishCategory.min, RoleWishCategory.max + 1);

            List<RoleWishConfig> wishListOfThisCategory = App.Game.GDHolder.GetWishListByCategoy(randCategory);

            int rand = UnityEngine.Random.Range(0, wishListOfThisCategory.Count);
            RoleWishConfig tmpcfg = wishListOfThisCategory[rand];

            // Fields are copied into a new config so that the random changes below leave the
            // config in GDHolder's list untouched.
            RoleWishConfig wish2Add = new RoleWishConfig();

            wish2Add.id = tmpcfg.id;
            wish2Add.dayz = tmpcfg.dayz;
            wish2Add.category = tmpcfg.category;
            wish2Add.param1 = tmpcfg.param1;
            wish2Add.param2 = tmpcfg.param2;
            wish2Add.param3 = tmpcfg.param3;

            wish2Add.reward1 = tmpcfg.reward1;
            wish2Add.rewardCount1 = tmpcfg.rewardCount1;
            wish2Add.reward2 = tmpcfg.reward2;
            wish2Add.rewardCount2 = tmpcfg.rewardCount2;

            wish2Add.startDlg = tmpcfg.startDlg;
            wish2Add.acceptDlg = tmpcfg.acceptDlg;
            wish2Add.finishDlg = tmpcfg.finishDlg;

            wish2Add.name = tmpcfg.name;
            wish2Add.desc = tmpcfg.desc;

            //根据不同的心愿类型，调整目标值，增加随机性

            //时间，在目标值的基础上上下浮动2天
            if (wish2Add.dayz > 0)
            {
                // Integer Range excludes 2, so dayz shifts by -2 to +1; a dayz of 5 becomes
                // anything from 3 to 6.
                wish2Add.dayz += UnityEngine.Random.Range(-2, 2);
            }

            //心愿内容随机化
            if (wish2Add.category == RoleWishCategory.money || wish2Add.category == RoleWishCategory.reputation)
            {
                // Money and reputation targets are scaled by a factor in [0.8, 1.2] and rounded
                // up, so 1000 with 1.13 becomes 1130.
                if (wish2Add.param1 > 0)
                {
                    float randRate = 1 + UnityEngine.Random.Range(-0.2f, 0.2f);
                    wish2Add.param1 = Mathf.CeilToInt(wish2Add.param1 * randRate);
                }
            }
            else if (wish2Add.category == RoleWishCategory.shopping)
            {
                // A shopping wish gets a random ingredient id as its target, and UpdateRoleWishes
                // completes it when that type is bought.
                wish2Add.param1 = App.Game.GDHolder.GetRandomIngredientID();
            }


            //奖励信息随机化
            if (wish2Add.reward2 > 0)
            {
                // reward2 is scaled the same way when it is positive.
                float randRate = 1 + UnityEngine.Random.Range(-0.2f, 0.2f);
                wish2Add.reward2 = Mathf.CeilToInt(wish2Add.reward2 * randRate);
            }

            result.Add(wish2Add);
        }

        return result;
    }

    public void AddRoleWish(RoleWishConfig cfg)
    {
        // A stored wish wraps its config with zero progress and zero days; CheckWishExpire and
        // UpdateRoleWishes then drive it.
        RoleWish wish2Add = new RoleWish();
        wish2Add.cfg = cfg;
        wish2Add.dayPasses = 0;
        wish2Add.progress = 0;
        viewUser.wishes.Add(wish2Add);
    }

    public void UpdateRoleWishes(int categoy, int value)
    {
        foreach (RoleWish cw in viewUser.wishes)
        {
            // Only unexpired wishes of the given category move. Money and reputation wishes add
            // value to progress and complete at param1. Shopping wishes complete when value equals
            // param1, and any other category completes on its first call.
            if (cw.bExpired == false)
            {
                if (cw.cfg.category == categoy)
                {
                    // bPrev makes the toast appear once, on the change from not done to done.
                    // bDone is never cleared here, so a later negative delta lowers progress but
                    // not completion.
                    bool bPrev = cw.bDone;

                    if (cw.cfg.category == RoleWishCategory.money || cw.cfg.category == RoleWishCategory.reputation)
                    {
                        cw.progress += value;
                        if (cw.progress >= cw.cfg.param1)
                        {
                            cw.bDone = true;
                        }
                    }
                    else if (cw.cfg.category == RoleWishCategory.shopping)
                    {
                        if (cw.cfg.param1 == value)
                        {
                            cw.progress = 1;
                            cw.bDone = true;
                        }
                    }
                    else
                    {
                        cw.progress = 1;
                        cw.bDone = true;
                    }

                    if (!bPrev && cw.bDone)
                    {
                        UIUtil.ShowCompeleteToast("完成心愿： " + cw.cfg.name);
                    }
                }
            }
        }
    }

    public void UpdateCafeStarsPerMonth()
    {
        // Player shops are rated from their own pointsLastMonth, which OnMonthPassed sets from
        // pointsCurMonth.
        foreach (PBViewShop cafe in viewUser.myCompany.allShops)
        {
            DecideCafeStar(cafe);
        }

        //随机星级
        foreach (PBViewShop cafe in App.Game.World.npcCafeList)
        {
            // NPC cafes get random points from 0 to maxSteminaPerMonth - 1 before rating, since
            // integer Range excludes its max.
            int rp = UnityEngine.Random.Range(0, GameConfig.maxSteminaPerMonth);
            cafe.pointsLastMonth = rp;
            DecideCafeStar(cafe);
        }
    }

    private void DecideCafeStar(PBViewShop cafe)
    {
        // Rates one cafe from pointsLastMonth against three thresholds and appends the result to
        // starHistory, which grows by one entry per call.
        int lastStar = 0;
        if(cafe.starHistory.Count >= 1)
        {
            lastStar = cafe.starHistory[cafe.starHistory.Count - 1];
        }

        //0星为默认值

        int starLevel = 0;
        //小于门限值
        if (cafe.pointsLastMonth < GameConfig.shopStarThreshold1)
        {
            starLevel = 0;
        }
        //1星
        else if (cafe.pointsLastMonth >= GameConfig.shopStarThreshold1 && cafe.pointsLastMonth < GameConfig.shopStarThreshold2)
        {
            starLevel = 1;
        }
        else if (cafe.pointsLastMonth >= GameConfig.shopStarThreshold2 && cafe.pointsLastMonth < GameConfig.shopStarThreshold3)
        {
            starLevel = 2;
        }
        //在最高门限值以上
        else
        {
            // Points at or above threshold 3 give 3 stars, or 4 if the latest history entry is 3
            // or more, or 5 if the entry before that is also 3 or more. History [3, 3, 3] gives 5,
            // but history [3, 3] gives only 4 because more than two entries are required.
            starLevel = 3;
            if (lastStar >= 3)
            {
                starLevel = 4;
                //连续两个月3星，5星
                if (cafe.starHistory.Count > 2)
                {
                    lastStar = cafe.starHistory[cafe.starHistory.Count - 2];
                    if (lastStar >= 3)
                    {
                        starLevel = 5;
                    }
                }
            }
        }
        cafe.stars = starLevel;
        cafe.starHistory.Add(starLevel);
    }

    /// <summary>
    /// 今日是否还有足够的入场卷
    /// </summary>
    public bool CheckChallengeTicket(int cost = 1)
    {
        // Checks only; CostChallengeTicket does the deducting, and OnUpdateWorld refills the count
        // to 1 once it is used up.
        if (viewUser.challengeTickets < cost)
        {
            UIUtil.ShowToast("糟糕，今天的入场券不够了");
            return false;
        }
        return true;
    }

    public void CostChallengeTicket(int cost = 1)
    {
        viewUser.challengeTickets -= cost;
    }

    /// <summary>
    /// 今日是否还有足够的入场卷
    /// </summary>
    public bool CheckTigerMachineTicket(int cost = 1)
    {
        // Same check for the tiger machine count, which OnUpdateWorld refills the same way.
        if (viewUser.tigerMachineTickets < cost)
        {
            UIUtil.ShowToast("糟糕，今天的入场券不够了");
            return false;
        }
        return true;
    }

    public void CostTigerMachineTicket(int cost = 1)
    {
        viewUser.tigerMachineTickets -= cost;
    }

    /// <summary>
    /// 这道菜是否已经拥有所需技能了
    /// </summary>
    /// <param name="type">菜的Config ID</param>
    public bool IsDishLearned(int type)
    {
        // The break leaves only the inner loop, so the remaining skills are still scanned; every
        // learned skill id must have a config.
        bool bLearned = false;

        foreach(int skId in viewUser.myCharacter.skills)
        {
            foreach(int dishId in App.Game.GDHolder.GetSkillConfig(skId).dishes)
            {
                if(dishId == type)
                {
                    bLearned = true;
                    break;
                }
            }
        }

        return bLearned;
    }

    public void CheckGameFunctionalities()
    {
        // Each unlock listed for today's date turns its feature flag on. Flags are only ever set
        // here, never cleared, and unknown function ids fall to default and are ignored.
        List<UnlockConfig> functions = App.Game.GDHolder.GetUnlock(App.Game.World.month, App.Game.World.day, App.Game.World.year);
        foreach(UnlockConfig cfg in functions)
        {
            if (cfg != null)
            {
                switch (cfg.functionId)
                {
                    case UnlockFunctions.cafe:
                        if (!viewUser.bCafe)
                        {
                            viewUser.bCafe = true;
                        }
                        break;
                    case UnlockFunctions.city:
                        if (!viewUser.bCity)
                        {
                            viewUser.bCity = true;
                        }
                        break;
                    case UnlockFunctions.pedia:
                        if (!viewUser.bPedia)
                        {
                            viewUser.bPedia = true;
                        }
                        break;
                    case UnlockFunctions.takeOut:
                        if (!viewUser.bTakeoutOrder)
                        {
                            viewUser.bTakeoutOrder = true;
                        }
                        break;

                    case UnlockFunctions.instanceTask:
                        if (!viewUser.bGoalReward)
                        {
                            viewUser.bGoalReward = true;
                        }
                        break;

                    case UnlockFunctions.operation:
                        if (!viewUser.bOperation)
                        {
                            viewUser.bOperation = true;
                        }
                        break;
                    case UnlockFunctions.behavior:
                        if (!viewUser.bCustomerBehavior)
                        {
                            viewUser.bCustomerBehavior = true;
                        }
                        break;
                    case UnlockFunctions.cellPhone:
                        if (!viewUser.bCellPhone)
                        {
                            viewUser.bCellPhone = true;
                        }
                        break;
                    case UnlockFunctions.bargin:
                        if (!viewUser.bBargain)
                        {
                            viewUser.bBargain = true;
                        }
                        break;
                    case UnlockFunctions.combo:
                        if (!viewUser.bCombo)
                        {
                            viewUser.bCombo = true;
                        }
                        break;

                    case UnlockFunctions.events:
                        if (!viewUser.bWorldEvent)
                        {
                            viewUser.bWorldEvent = true;
                        }
                        break;
                    case UnlockFunctions.playerWish:
                        if (!viewUser.bPlayerWish)
                        {
                            viewUser.bPlayerWish = true;
                        }
                        break;
                    default:                        
                        break;
                }
            }
        }

        List<CustomerSpecialBehaviorConfig> behaviors = App.Game.GDHolder.GetAllCustomerBehaviorCfg();
        for (int i = 0; i < behaviors.Count; ++i)
        {
            CustomerSpecialBehaviorConfig cfg = behaviors[i];
            bool unlock = false;
            // TryGetValue leaves unlock false for a behavior with no entry yet. A behavior unlocks
            // only in year 1, on its exact unlockMonth and unlockDay.
            viewUser.customerBehaviorUnlock.TryGetValue(cfg.id, out unlock);
            if(unlock == false && App.Game.World.year == 1 && App.Game.World.Month == cfg.unlockMonth && App.Game.World.Day == cfg.unlockDay)
            {
                viewUser.customerBehaviorUnlock[cfg.id] = true;
                Logger.LogYellow("顾客行为" + cfg.name + "解锁");
            }
        }
    }

    public int GetRandomCustomerBehaviorID()
    {
        List<int> unlocked = new List<int>();
        foreach(int id in viewUser.customerBehaviorUnlock.Keys)
        {
            if (viewUser.customerBehaviorUnlock[id])
            {
                unlocked.Add(id);
            }
        }

        // Returns 0 when no behavior is unlocked; otherwise it returns an unlocked id chosen
        // uniformly.
        int rand = 0;

        if (unlocked.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, unlocked.Count);
            rand = unlocked[randIndex];
        }

        return rand;
    }

}
