/*
 * Builds lookup tables from a PBConf configuration and answers id lookups, filtered searches and
 * random picks over them. InitGameConfig walks each list in the configuration once. Single-entry
 * tables keep the first entry for an id, while the grouped tables (skills, careers, wishes, object
 * levels, clothes, guide details) collect every distinct entry under a shared key. After indexing,
 * it hands plot data to ScenarioConfMgr and each guide's step list to App.Game.NewbieGuideMgr,
 * then initializes App.Game.GUIFrameMgr.AccwizMgr. Nothing in the class clears the tables, so a
 * second initialization adds to what is already there, and lookups of a single entry return null
 * when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameDesignHolder
{
    /// <summary>
    /// Holds the configuration most recently passed in; InitGameConfig assigns it again before
    /// indexing.
    /// </summary>
    public PBConf Cfg;

    public bool InitGameConfigFromPBConf(PBConf conf)
    {
        Cfg = conf;
        return InitGameConfig(Cfg);
    }

    public void InitGameConfigWithLocalData()
    {
        // Indexes a freshly constructed PBConf; the success flag from InitGameConfig is discarded
        // here.
        Cfg = new PBConf();
        InitGameConfig(Cfg);
    }

    public bool InitGameConfig(PBConf configure)
    {
        if (configure==null)
        {
            // A null configuration fails before any table is touched; the version is logged only
            // for a non-null one.
            Logger.LogError("Config is null!!!");
            return false;
        }
        Logger.Log("InitGameConfig:" + configure.version);
        // Any exception below is logged and turned into false, and the tables keep whatever was
        // added before the throw. The scenario and guide hand-offs run only if indexing got that
        // far.
        try
        {
            Cfg = configure;
            foreach (var item in Cfg.peoples)
            {
                // Single-entry tables skip an id that is already present, so with duplicates the
                // first entry in list order is kept; the same pattern repeats for each id-keyed
                // list below.
                if (!peopleConfDic.ContainsKey(item.id))
                {
                    peopleConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.equips)
            {
                if (!equipConfDic.ContainsKey(item.id))
                {
                    equipConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.ingredients)
            {
                if (!ingredientConfDic.ContainsKey(item.id))
                {
                    ingredientConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.containers)
            {
                if (!containerConfDic.ContainsKey(item.id))
                {
                    containerConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.dishes)
            {
                if (!dishConfDic.ContainsKey(item.id))
                {
                    dishConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.shops)
            {
                if (!shopConfDic.ContainsKey(item.id))
                {
                    shopConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.instances)
            {
                if (!instanceConfDic.ContainsKey(item.id))
                {
                    instanceConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.skills)
            {
                // Skills are grouped by type, with one list per type in configuration order, and
                // GetSkillConfig(type, level) later scans that list for the level. An entry
                // already in the list, as judged by Contains, is not added twice.
                if (!skillConfDic.ContainsKey(item.type))
                {
                    List<SkillConfig> configlist = new List<SkillConfig>();
                    configlist.Add(item);
                    skillConfDic.Add(item.type, configlist);
                }
                else
                {
                    List<SkillConfig> configlist = skillConfDic[item.type];
                    if (!configlist.Contains(item))
                    {
                        configlist.Add(item);
                    }
                }
            }
            // Careers and, below, role wishes are grouped by category the same way;
            // GetCareerConfig then picks a level within one category's list.
            foreach (var item in Cfg.careers)
            {
                if (!careerConfDic.ContainsKey(item.category))
                {
                    List<CareerConfig> configlist = new List<CareerConfig>();
                    configlist.Add(item);
                    careerConfDic.Add(item.category, configlist);
                }
                else
                {
                    List<CareerConfig> configlist = careerConfDic[item.category];
                    if (!configlist.Contains(item))
                    {
                        configlist.Add(item);
                    }
                }
            }
            foreach (var item in Cfg.roleWishes)
            {
                if (!roleWishConfDic.ContainsKey(item.category))
                {
                    List<RoleWishConfig> configlist = new List<RoleWishConfig>();
                    configlist.Add(item);
                    roleWishConfDic.Add(item.category, configlist);
                }
                else
                {
                    List<RoleWishConfig> configlist = roleWishConfDic[item.category];
                    if (!configlist.Contains(item))
                    {
                        configlist.Add(item);
                    }
                }
            }
            foreach (var item in Cfg.shopOperations)
            {
                if (!operationDic.ContainsKey(item.id))
                {
                    operationDic.Add(item.id, item);
                }
            }
            // Object levels are grouped by objectID, so GetObjectLevelConfig finds a level within
            // one object's list.
            foreach (var item in Cfg.levels)
            {
                if (!levelConfDic.ContainsKey(item.objectID))
                {
                    List<ObjectLevelConfig> configlist = new List<ObjectLevelConfig>();
                    configlist.Add(item);
                    levelConfDic.Add(item.objectID, configlist);
                }
                else
                {
                    List<ObjectLevelConfig> configlist = levelConfDic[item.objectID];
                    if (!configlist.Contains(item))
                    {
                        configlist.Add(item);
                    }
                }
            }
            // Clothes are grouped by id, which acts as the main category; each list holds the sub
            // styles that GetClothConfig matches by subIndex.
            foreach (var item in Cfg.clothes)
            {
                if (!clothConfDic.ContainsKey(item.id))
                {
                    List<ClothConfig> configlist = new List<ClothConfig>();
                    configlist.Add(item);
                    clothConfDic.Add(item.id, configlist);
                }
                else
                {
                    List<ClothConfig> configlist = clothConfDic[item.id];
                    if (!configlist.Contains(item))
                    {
                        configlist.Add(item);
                    }
                }
            }
            foreach (var item in Cfg.names)
            {
                // The three name lists are appended together only for a new id, so they stay the
                // same length and index i in each comes from the same row.
                if (!randomNameDic.ContainsKey(item.id))
                {
                    randomNameDic.Add(item.id, item);
                    surNames.Add(item.surName);
                    femaleFirstNames.Add(item.femaleFirstName);
                    maleFirstNames.Add(item.maleFirstName);
                }
            }
            foreach (var item in Cfg.buildingNames)
            {
                if (!cityBuildingNameConfDic.ContainsKey(item.id))
                {
                    cityBuildingNameConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.customerBehaviors)
            {
                if (!customerBehaviorConfDic.ContainsKey(item.id))
                {
                    customerBehaviorConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.worldEvents)
            {
                if (!worldEventConfDic.ContainsKey(item.id))
                {
                    worldEventConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.bagItems)
            {
                if (!bagItemsConfDic.ContainsKey(item.id))
                {
                    bagItemsConfDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.chatQuestions)
            {
                if (!chatQuizDic.ContainsKey(item.id))
                {
                    chatQuizDic.Add(item.id, item);
                }
            }
            foreach (var item in Cfg.queyQuestions)
            {
                if (!queryDic.ContainsKey(item.id))
                {
                    queryDic.Add(item.id, item);
                }
            }
            // Unlocks are kept as one flat list with duplicates skipped by Contains; GetUnlock
            // filters it by date.
            foreach (var item in Cfg.unlocks)
            {
                if (!unlocks.Contains(item))
                {
                    unlocks.Add(item);
                }
            }
            // Guide steps are grouped by guideGid, and every group must be complete before the
            // loop below hands each list over.
            foreach (var item in configure.nbGuideDetails)
            {
                if (!guideDetailConfDic.ContainsKey(item.guideGid))
                {
                    List<GuideDetailConf> configlist = new List<GuideDetailConf>();
                    configlist.Add(item);
                    guideDetailConfDic.Add(item.guideGid, configlist);
                }
                else
                {
                    List<GuideDetailConf> configlist = guideDetailConfDic[item.guideGid];
                    if (!configlist.Contains(item))
                    {
                        configlist.Add(item);
                    }
                }
            }

            // Plot data is parsed by the scenario manager rather than indexed into a table here.
            ScenarioConfMgr.ParseConfig(configure.plots);

            // Each guide id is passed with its full step list, in the order the steps appeared in
            // the configuration.
            foreach (var _key in guideDetailConfDic.Keys)
            {
                List<GuideDetailConf> configlist = guideDetailConfDic[_key];
                App.Game.NewbieGuideMgr.InitNBG(_key, configlist);
            }
			
			// This manager is initialized last, after every table above has been filled.
			App.Game.GUIFrameMgr.AccwizMgr.Init();
        }
        catch ( System.Exception err)
        {
            Debug.LogError(err);
            return false;
        }

        return true;
    }

    public void Start()
    {
        // Start indexes a new PBConf instead of one supplied by a caller; InitGameConfigFromPBConf
        // is the entry for supplied data.
        InitGameConfigWithLocalData();
    }

    public void Shutdown()
    {

    }

    public void Update()
    {


    }

    public Dictionary<int, PeopleConfig> GetAllWarriorConfDic()
    {
        // Returns the live table, not a copy, so changes made by the caller affect every later
        // lookup; the other GetAll…Dic methods behave the same way.
        return peopleConfDic;
    }

    public PeopleConfig GetPeopleConfig(int id)
    {
        if (peopleConfDic.ContainsKey(id))
        {
            return peopleConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, DishConfig> GetAllDishConfDic()
    {
        return dishConfDic;
    }

    public DishConfig GetDishConfig(int id)
    {
        if (dishConfDic.ContainsKey(id))
        {
            return dishConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public DishConfig GetSemiDishConfig(int semiIngredientID)
    {
        DishConfig retConfig = null;
        // Returns the first dish, in dictionary enumeration order, that is a semi product made for
        // this ingredient, or null if there is none.
        foreach (var item in dishConfDic.Values)
        {
            if (item.bSemiProduct && item.ingredientForSemiProduct == semiIngredientID)
            {
                retConfig = item;
                break;
            }
        }
        return retConfig;
    }

    public bool IsDishContainsIngredient(int dishID, int ingredientID)
    {
        bool ret = false;
        DishConfig dish = GetDishConfig(dishID);
        if (dish == null)
        {
            return false;
        }
        // Gives true as soon as any production step uses the ingredient, and false for an unknown
        // dish.
        foreach (var item in dish.steps)
        {
            if (item.ingredientID==ingredientID)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }

    //返回和shopID对应的大厨所拥有的所有的dish。包括base菜和自己研究的菜，不包括semi成品。
    public List<DishConfig> GetDishesByShop(int shopId)
    {
        List<DishConfig> result = new List<DishConfig>();
        foreach (var item in dishConfDic.Values)
        {
            // Example: for shop 3, a normal dish of shop 3 is included, while a semi product of
            // shop 3 is left out.
            if (!item.bSemiProduct && item.shopID == shopId)
            {
                result.Add(item);
            }
        }

        return result;
    }

    public SkillConfig GetDishNecessarySkill(int dishId)
    {
        // Scans every type and level; the first skill whose dish list holds the id wins, so when
        // several skills list it, enumeration order decides.
        foreach (var skillType in skillConfDic.Keys)
        {
            foreach (var skill in skillConfDic[skillType])
            {
                if (skill.dishes.Contains(dishId))
                {
                    return skill;
                }
            }
        }
        return null;
    }

    public Dictionary<int, IngredientConfig> GetAllIngredientConfDic()
    {
        return ingredientConfDic;
    }

    /// <summary>
    /// A dish is added once if any of its steps matches all four fields.
    /// </summary>
    public List<DishConfig> GetDishesConfByStep(DishConfig.ProductionStep step)
    {
        // Returns an empty list, not null, when no step matches.
        List<DishConfig> result = new List<DishConfig>();
        foreach (var item in dishConfDic.Values)
        {
            for (int steplv = 0; steplv < item.steps.Count; steplv++)
            {
                if (item.steps[steplv].order == step.order && item.steps[steplv].ingredientID == step.ingredientID &&
                    item.steps[steplv].equipmentID == step.equipmentID && item.steps[steplv].gestureID == step.gestureID)
                {
                    result.Add(item);
                    break;
                }
            }
        }

        return result;
    }

    public IngredientConfig GetIngredientConfig(int id)
    {
        if (ingredientConfDic.ContainsKey(id))
        {
            return ingredientConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public ContainerConfig GetContainerConfig(int id)
    {
        if (containerConfDic.ContainsKey(id))
        {
            return containerConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, EquipmentConfig> GetAllEquipConfDic()
    {
        return equipConfDic;
    }

    public EquipmentConfig GetEquipConfig(int id)
    {
        if (equipConfDic.ContainsKey(id))
        {
            return equipConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public ShopConfig GetShopConfig(int id)
    {
        if (shopConfDic.ContainsKey(id))
        {
            return shopConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public Dictionary<int, InstanceConfig> GetAllInstanceConfDic()
    {
        return instanceConfDic;
    }

    public InstanceConfig GetInstanceConfig(int id)
    {
        if (instanceConfDic.ContainsKey(id))
        {
            return instanceConfDic[id];
        }
        else
        {
            return null;
        }
    }

    public SkillConfig GetSkillConfig(int type, int level)
    {
        if (skillConfDic.ContainsKey(type))
        {
            List<SkillConfig> configLst = skillConfDic[type];
            for (int index = 0; index < configLst.Count; index++)
            {
                // The first entry with a matching level is returned; a missing type or level gives
                // null.
                if (configLst[index].level == level)
                {
                    return configLst[index];
                }
            }

        }

        return null;
    }

    public SkillConfig GetSkillConfig(int id)
    {
        // Searches every type's list in turn, since the table is keyed by type rather than by
        // skill id.
        foreach (var skillType in skillConfDic.Keys)
        {
            foreach (var skill in skillConfDic[skillType])
            {
                if (skill.id == id)
                {
                    return skill;
                }
            }
        }

        return null;
    }

    public List<RoleWishConfig> GetWishListByCategoy(int category)
    {
        if (roleWishConfDic.ContainsKey(category))
        {
            // Returns the stored list itself, so the caller shares it with the table.
            return roleWishConfDic[category];
        }

        return null;
    }

    public int GetRandomSkillID()
    {
        // Picks a type uniformly, then an entry within it, so skills of types with fewer entries
        // are more likely. Example: with type A holding 1 entry and type B holding 4, A's entry
        // comes up half the time and each B entry one time in eight. The table needs at least one
        // type, since ElementAt throws on an empty key set.
        int randSkillType = Random.Range(0, skillConfDic.Keys.Count);
        int skillType = skillConfDic.Keys.ElementAt(randSkillType);
        int randSkillLevel = Random.Range(0, skillConfDic[skillType].Count);
        return skillConfDic[skillType][randSkillLevel].id;
    }

    public Dictionary<int, List<SkillConfig>> GetAllSkillConfDic()
    {
        return skillConfDic;
    }

    public Dictionary<int, OperationConfig> GetAllShopOperationConfDic()
    {
        return operationDic;
    }

    public OperationConfig GetShopOperationConfig(int id)
    {
        if (operationDic.ContainsKey(id))
        {
            return operationDic[id];
        }
        return null;
    }

    public BagItemConfig GetBagItemConfig(int id)
    {
        if (bagItemsConfDic.ContainsKey(id))
        {
            return bagItemsConfDic[id];
        }
        return null;
    }

    public List<BagItemConfig> GetBagItemsByShop(int shopType) 
    {
        // A zero or negative shop type gives null; any other value gives a list that may be empty.
        if (shopType <=0)
        {
            return null;
        }
        List<BagItemConfig> result = new List<BagItemConfig>();
        foreach (var item in bagItemsConfDic.Values)
        {
            if (item.shopType == shopType)
            {
                result.Add(item);
            }
        }
        return result;
    }

    public CareerConfig GetCareerConfig(int category, int level)
    {
        if (careerConfDic.ContainsKey(category))
        {
            List<CareerConfig> configLst = careerConfDic[category];
            for (int index = 0; index < configLst.Count; index++)
            {
                if (configLst[index].level == level)
                {
                    return configLst[index];
                }
            }

        }

        return null;
    }

    public int GetRandomCareerCategory()
    {
        // Picks a category uniformly among the keys; ElementAt walks the keys, so each call is
        // linear in the number of categories.
        int randomGategory = Random.Range(0, careerConfDic.Keys.Count);
        return careerConfDic.Keys.ElementAt(randomGategory);
    }

    public int GetRandomCareerLevel(int category)
    {
        // The category must exist in the table, or the indexer throws KeyNotFoundException; the
        // result is a level value, not an index.
        int randomLevel = Random.Range(0, careerConfDic[category].Count);
        return careerConfDic[category][randomLevel].level;
    }



    public ChatQuizConfig GetRandomChatQuiz()
    {
        int category = GetRandomChatQuizCategory();
        return GetRandomChatQuizByCategory(category);
    }

    public int GetRandomChatQuizCategory()
    {
        // Unity's integer Random.Range excludes the upper bound, so the category is 1 or 2.
        return Random.Range(1, 3);
    }

    public ChatQuizConfig GetRandomChatQuizByCategory(int category)
    {
        List<ChatQuizConfig> questions=new List<ChatQuizConfig>();
        foreach (var item in chatQuizDic.Values)
        {
            if (item.category == category) 
            {
                questions.Add(item);
            }
        }
        // Returns null when no quiz has this category, so the random pick never runs on an empty
        // list.
        if (questions.Count==0)
        {
            return null;
        }
        int randomIndex = Random.Range(0, questions.Count);
        return questions[randomIndex];
    }

    public List<QueryConfig> GetAllQueryQuestions()
    {
        List<QueryConfig> ret = new List<QueryConfig>();
        // Copies the values into a new list, so callers can change it without touching the table.
        foreach (var item in queryDic.Values)
        {
            ret.Add(item);
        }
        return ret;
    }

    /// <summary>
    /// 客户背包和商店的货表id共用了param，所以用param从客户背包道具的配置字典里找相应的道具。
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public int GetBagItemIdByParam(int param)
    {
        // Returns the id of the first bag item whose param matches, or 0 when none does.
        foreach (var item in bagItemsConfDic.Values)
        {
            if (item.param == param)
            {
                return item.id;
            }
        }
        return 0;
    }

    public ObjectLevelConfig GetObjectLevelConfig(int id, int level)
    {
        if (levelConfDic.ContainsKey(id))
        {
            List<ObjectLevelConfig> configLst = levelConfDic[id];
            for (int index = 0; index < configLst.Count; index++)
            {
                if (configLst[index].level == level)
                {
                    return configLst[index];
                }
            }

        }

        return null;
    }

    /// <summary>
    /// 入参是主分类，子分类依次查找。
    /// 可以是0。
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ClothConfig GetClothConfig(int id, int subIdx)
    {
        if (clothConfDic.ContainsKey(id))
        {
            List<ClothConfig> configLst = clothConfDic[id];
            for (int index = 0; index < configLst.Count; index++)
            {
                // A missing main category or sub index gives null.
                if (configLst[index].subIndex == subIdx)
                {
                    return configLst[index];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 给出性别和年龄，返回对应的cloth表主分类(与id同义)数量（正是序号最大值）。
    /// </summary>
    /// <param name="gender"></param>
    /// <param name="ageType"></param>
    /// <returns></returns>
    public int GetClothNumber(int gender, int ageType)
    {
        int ret = 0;
        int minCloth = Character.GetClothMainIndexMin(gender, ageType);
        int maxCloth = Character.GetClothMainIndexMax(gender, ageType);

        // Counts main categories within the inclusive range. Example: with bounds 1 and 5 and keys
        // 1, 3 and 7, the result is 2.
        foreach (var item in clothConfDic.Keys)
        {
            if (item>= minCloth && item<= maxCloth)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// id是主分类。
    /// </summary>
    /// <param name="id">主分类</param>
    /// <returns></returns>
    public int GetClothStyleNumber(int id)
    {
        int ret = 0;
        if (clothConfDic.ContainsKey(id))
        {
            ret = clothConfDic[id].Count;
        }
        
        // Logs on every call, including when the category is missing and the count is 0.
        Logger.LogYellow("style for " + id + " total: " + ret);
        return ret;
    }

    public int GetRandomIngredientID()
    {
        int retIngredientID = 0;
        bool isMenu = false;
        // Draws ingredients at random until one is meat, vegetbale or seasoning, so other kinds
        // are never returned; each draw is uniform over all ingredient ids.
        while (!isMenu)
        {
            int ingredientIndex = Random.Range(0, ingredientConfDic.Keys.Count);
            retIngredientID = ingredientConfDic.Keys.ElementAt(ingredientIndex);
            IngredientConfig ingredientConig = GetIngredientConfig(retIngredientID);
            if (ingredientConig.kind == IngredientKind.meat || ingredientConig.kind == IngredientKind.vegetbale || ingredientConig.kind == IngredientKind.seasoning)
            {
                isMenu = true;
            }
        }

        return retIngredientID;
    }

    public int GetRandomDishID()
    {
        int retIngredientID = 0;
        bool isMenu = false;
        // Uses the same loop for dishes, drawing until a dish is not a semi product;
        // retIngredientID here holds a dish id.
        while (!isMenu)
        {
            int dishIndex = Random.Range(0, dishConfDic.Keys.Count);
            retIngredientID = dishConfDic.Keys.ElementAt(dishIndex);
            DishConfig dishConfig = GetDishConfig(retIngredientID);
            if (dishConfig.bSemiProduct == false)
            {
                isMenu = true;
            }
        }

        return retIngredientID;
    }

    public CustomerSpecialBehaviorConfig GetCustomerSpecialBehavior(int id)
    {
        // Entries are keyed by their own id, so this linear scan finds the same entry a key lookup
        // would.
        foreach (var item in customerBehaviorConfDic.Values)
        {
            if (item.id == id)
            {
                return item;
            }
        }

        return null;
    }

    public int GetRandomCustomerSpecialBehaviorID()
    {
        int retBehaviorID = 0;
        // Uniform over behavior ids; the table must be non-empty for ElementAt to succeed.
        int behaviorIndex = Random.Range(0, customerBehaviorConfDic.Keys.Count);
        retBehaviorID = customerBehaviorConfDic.Keys.ElementAt(behaviorIndex);
        return retBehaviorID;
    }

    public List<CustomerSpecialBehaviorConfig>  GetAllCustomerBehaviorCfg()
    {
        List<CustomerSpecialBehaviorConfig> ret = new List<CustomerSpecialBehaviorConfig>();
        foreach (var item in customerBehaviorConfDic.Values)
        {
            ret.Add(item);
        }
        return ret;
    }

    public WorldEventConfig GetWorldEvent(int id)
    {
        // Uses the same linear scan over entries keyed by their own id.
        foreach (var item in worldEventConfDic.Values)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    Dictionary<int, PeopleConfig> peopleConfDic = new Dictionary<int, PeopleConfig>();
    Dictionary<int, IngredientConfig> ingredientConfDic = new Dictionary<int, IngredientConfig>();
    Dictionary<int, DishConfig> dishConfDic = new Dictionary<int, DishConfig>();
    Dictionary<int, EquipmentConfig> equipConfDic = new Dictionary<int, EquipmentConfig>();
    Dictionary<int, ContainerConfig> containerConfDic = new Dictionary<int, ContainerConfig>();
    Dictionary<int, ShopConfig> shopConfDic = new Dictionary<int, ShopConfig>();
    Dictionary<int, InstanceConfig> instanceConfDic = new Dictionary<int, InstanceConfig>();
    /// <summary>
    /// Keyed by skill type; each list holds that type's entries, which are searched by level.
    /// </summary>
    Dictionary<int, List<SkillConfig>> skillConfDic = new Dictionary<int, List<SkillConfig>>();
    /// <summary>
    /// Keyed by main clothing category; each list holds the sub styles, which are searched by
    /// subIndex.
    /// </summary>
    Dictionary<int, List<ClothConfig>> clothConfDic = new Dictionary<int, List<ClothConfig>>();
    Dictionary<int, List<ObjectLevelConfig>> levelConfDic = new Dictionary<int, List<ObjectLevelConfig>>();
    Dictionary<int, randomNamesConfig> randomNameDic = new Dictionary<int, randomNamesConfig>();
    Dictionary<int, List<GuideDetailConf>> guideDetailConfDic = new Dictionary<int, List<GuideDetailConf>>();
    Dictionary<int, CustomerSpecialBehaviorConfig> customerBehaviorConfDic = new Dictionary<int, CustomerSpecialBehaviorConfig>();
    Dictionary<int, WorldEventConfig> worldEventConfDic = new Dictionary<int, WorldEventConfig>();
    /// <summary>
    /// Parallel to femaleFirstNames and maleFirstNames, with one element per distinct name row; the
    /// random name methods draw from each list independently.
    /// </summary>
    List<string> surNames = new List<string>();
    List<string> femaleFirstNames = new List<string>();
    List<string> maleFirstNames = new List<string>();
    Dictionary<int, cityBuildingNameConfig> cityBuildingNameConfDic = new Dictionary<int, cityBuildingNameConfig>();
    Dictionary<int, BagItemConfig> bagItemsConfDic = new Dictionary<int, BagItemConfig>();
    Dictionary<int, List<CareerConfig>> careerConfDic = new Dictionary<int, List<CareerConfig>>();
    Dictionary<int, List<RoleWishConfig>> roleWishConfDic = new Dictionary<int, List<RoleWishConfig>>();
    Dictionary<int, OperationConfig> operationDic = new Dictionary<int, OperationConfig>();
    Dictionary<int, ChatQuizConfig> chatQuizDic = new Dictionary<int, ChatQuizConfig>();
    /// <summary>
    /// Created with the holder, so it exists before InitGameConfig hands it plot data.
    /// </summary>
    public ScenarioConfigManager ScenarioConfMgr = new ScenarioConfigManager();
    List<UnlockConfig> unlocks = new List<UnlockConfig>();
    Dictionary<int, QueryConfig> queryDic = new Dictionary<int, QueryConfig>();
    public GuideDetailConf GetGuideDetailConf(int id, int step)
    {
        // Null when the guide id is missing or none of its steps has this number.
        return guideDetailConfDic.ContainsKey(id) ? guideDetailConfDic[id].Find(c => c.step == step) : null;
    }

    public Dictionary<int, WorldEventConfig> WorldEventConfDic
    {
        get { return worldEventConfDic; }
    }

    public string GetRandomSurName()
    {
        // Draws uniformly; the list must be non-empty, since index 0 of an empty list throws.
        int i = Random.Range(0, surNames.Count);
        return surNames[i];
    }

    public string GetRandomFemaleFirstName()
    {
        int i = Random.Range(0, femaleFirstNames.Count);
        return femaleFirstNames[i];
    }

    public string GetRandomMaleFirstName()
    {
        int i = Random.Range(0, maleFirstNames.Count);
        return maleFirstNames[i];
    }

    public List<UnlockConfig> GetUnlock(int month, int day, int year = 1)
    {
        List<UnlockConfig> ret = new List<UnlockConfig>();
        // Only year 1 is searched, and any other year yields an empty list. Example: GetUnlock(3,
        // 5) returns entries dated month 3, day 5, while GetUnlock(3, 5, 2) returns none.
        if (year == 1)
        {
            foreach (var item in unlocks)
            {
                if (item.month == month && item.day == day) {
                    ret.Add(item);
                }
            }
        }

        return ret;
    }

    public string GetBuildingNameByCategory(Sandbox.CityBlock block, int category, out int shopType)
    {
        shopType = 0;
        // Configuration categories are one higher than the argument, so argument 0 selects entries
        // whose category is 1.
        int configCategory = category + 1;
        List<string> preNames = new List<string>();
        // This local list shadows the surNames field of person surnames; here it holds the second
        // part of building names.
        List<string> surNames = new List<string>();
        List<int> shopTypes = new List<int>();
        string ret = "";
        foreach (var item in cityBuildingNameConfDic.Values)
        {
            if (item.category == configCategory)
            {
                preNames.Add(item.preName);
                surNames.Add(item.surName);
                shopTypes.Add(item.shopType);
            }
        }

        // For these three types, the first part becomes the city block's name alone, while the
        // second part still comes from the configuration.
        if (category == Sandbox.CityBuildingType.police || category == Sandbox.CityBuildingType.hospital ||
            category == Sandbox.CityBuildingType.library)
        {
            preNames.Clear();
            preNames.Add(block.blockName);
        }

        // Both parts are drawn independently. An empty list gives an empty part, since
        // Random.Range(0, 0) returns 0 and the Count checks avoid indexing.
        int i = Random.Range(0, preNames.Count);
        string preName = preNames.Count > 0 ? preNames[i] : "";
        i = Random.Range(0, surNames.Count);
        ret = surNames.Count > 0 ? surNames[i] : "";
        string name = preName + ret;
        // The shop type comes from the same row as the second part, because i was last set by that
        // draw.
        shopType = shopTypes.Count > 0 ? shopTypes[i] : 0;
        int tryingTimes = 0;
        // Redraws while the name is taken and breaks after 11 redraws, so at most 12 names are
        // tried and the last one is returned without an occupancy check.
        while (App.Game.World.IsBuildingNameOccupied(name))
        {
            i = Random.Range(0, preNames.Count);
            preName = preNames.Count > 0 ? preNames[i] : "";
            i = Random.Range(0, surNames.Count);
            ret = surNames.Count > 0 ? surNames[i] : "";
            name = preName + ret;
            shopType = shopTypes.Count > 0 ? shopTypes[i] : 0;
            ++tryingTimes;
            if (tryingTimes > 10) {
                break;
            }
        }

        return name;
    }
}
