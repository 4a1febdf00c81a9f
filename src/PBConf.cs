/*
 * Gathers all game configuration tables into one serializable object whose constructor fills them
 * by passing each list field by reference to a matching JsonLoader method. Every list starts as an
 * empty instance from its field initializer. Those initializers run before the constructor body,
 * so each loader receives a non-null list that it may add to or replace. The loads run in a fixed
 * order, beginning with skills and people. GuideDetailConf and PBScenarioConf are plain field
 * records held in the nbGuideDetails and plots lists.
 */
using System.Collections.Generic;

/// <summary>
/// Marking the class serializable lets serializers that read public fields include version and
/// every table below.
/// </summary>
[System.Serializable]
public class PBConf
{
    public int version;

    /// <summary>
    /// Each list is created empty here so a loader given it by ref always gets an existing list; if
    /// a loader adds nothing, the table stays empty rather than null.
    /// </summary>
    public List<PeopleConfig> peoples = new List<PeopleConfig>();
    public List<IngredientConfig> ingredients = new List<IngredientConfig>();
    public List<EquipmentConfig> equips = new List<EquipmentConfig>();
    public List<DishConfig> dishes = new List<DishConfig>();
    public List<InstanceConfig> instances = new List<InstanceConfig>();
    public List<ShopConfig> shops = new List<ShopConfig>();
    public List<SkillConfig> skills = new List<SkillConfig>();
    public List<ClothConfig> clothes = new List<ClothConfig>();
	public List<ContainerConfig> containers = new List<ContainerConfig>();
	public List<PBScenarioConf> plots = new List<PBScenarioConf>();
    public List<GuideDetailConf> nbGuideDetails = new List<GuideDetailConf>();
    public List<ObjectLevelConfig> levels = new List<ObjectLevelConfig>(); 
    public List<randomNamesConfig> names = new List<randomNamesConfig>();
    public List<cityBuildingNameConfig> buildingNames = new List<cityBuildingNameConfig>();
    public List<CustomerSpecialBehaviorConfig> customerBehaviors = new List<CustomerSpecialBehaviorConfig>();
    public List<WorldEventConfig> worldEvents = new List<WorldEventConfig>();
    public List<BagItemConfig> bagItems = new List<BagItemConfig>();
    public List<CareerConfig> careers = new List<CareerConfig>();
    public List<RoleWishConfig> roleWishes = new List<RoleWishConfig>();
    public List<OperationConfig> shopOperations = new List<OperationConfig>();
    public List<ChatQuizConfig> chatQuestions = new List<ChatQuizConfig>();
    public List<UnlockConfig> unlocks = new List<UnlockConfig>();
    public List<QueryConfig> queyQuestions = new List<QueryConfig>();

    /// <summary>
    /// All loading happens during construction, so every new PBConf repeats every load. The
    /// sequence is fixed here, and changing the order changes which tables already hold data when a
    /// later loader runs.
    /// </summary>
    public PBConf()
    {
        CreateSkills();
        CreatePeople();
        CreateIngredients();
        CreateDishes();
        CreateEquips();
        CreateShops();
        CreateInstances();
        CreateClothes();
		CreateContainers();
		CreateScenario();
        CreateNBGuideDetails();
        CreateLevels();
        CreateNames();
        CreateBuildingNames();
        CreateCustomerBehaviors();
        CreateWorldEvents();
        CreateBagItems();
        CreateCareers();
        LoadRoleWish();
        LoadOperations();
        LoadChatQuiz();
        // Unlike the other steps, loadGameCfg gets no argument, so whatever it loads is not stored
        // in any field of this class.
        LoadGameCfg();
        LoadUnlock();
        LoadQuery();
    }

    private void CreateNBGuideDetails()
    {
        // Passing by ref lets the loader assign a new list to the field, not just add entries to
        // the existing one.
        JsonLoader.loadNBGuideDetails(ref nbGuideDetails);
    }

    private void CreateScenario()
    {
        JsonLoader.loadScenario(ref plots);
    }

    private void CreateSkills()
    {
        JsonLoader.loadSkills(ref skills);
    }

    private void CreateShops()
    {
        JsonLoader.loadShops(ref shops);
    }

    private void CreateIngredients()
    {
        JsonLoader.loadIngredients(ref ingredients);
    }

    private void CreateDishes()
    {
        JsonLoader.loadDishes(ref dishes);
    }

    private void CreateContainers()
    {
        JsonLoader.loadContainers(ref containers);
    }

    private void CreateLevels()
    {
        JsonLoader.loadObjectLevels(ref levels);
    }

    private void CreateNames()
    {
        JsonLoader.loadRandomNames(ref names);
    }

    private void CreateBuildingNames()
    {
        JsonLoader.loadBuildingNames(ref buildingNames);
    }

    private void CreateEquips()
    {
        JsonLoader.loadEquips(ref equips);
    }

    private void CreatePeople()
    {
        JsonLoader.loadPeople(ref peoples);
    }

    private void LoadUnlock()
    {
        JsonLoader.loadUnlock(ref unlocks);
    }

    private void CreateInstances()
    {
        JsonLoader.loadInstances(ref instances);
    }

    private void CreateClothes()
    {
        JsonLoader.loadClothes(ref clothes);
    }

    private void CreateCustomerBehaviors()
    {
        JsonLoader.loadCustomerBehaviors(ref customerBehaviors);
    }

    private void CreateWorldEvents()
    {
        JsonLoader.loadWorldEvents(ref worldEvents);
    }

    private void CreateBagItems()
    {
        JsonLoader.loadBagItems(ref bagItems);
    }

    private void CreateCareers()
    {
        JsonLoader.loadCareers(ref careers);
    }

    private void LoadGameCfg()
    {
        JsonLoader.loadGameCfg();
    }

    private void LoadRoleWish()
    {
        JsonLoader.loadRoleWish(ref roleWishes);
    }

    private void LoadOperations()
    {
        JsonLoader.loadOperations(ref shopOperations);
    }

    private void LoadChatQuiz()
    {
        JsonLoader.loadChatQuiz(ref chatQuestions);
    }

    private void LoadQuery()
    {
        JsonLoader.loadQuery(ref queyQuestions);
    }
}

/// <summary>
/// Record type for the nbGuideDetails table; it carries only public data fields and no logic.
/// </summary>
[System.Serializable]
public class GuideDetailConf
{
    public int guideGid;
    public int scenarioId;
    public int step;
    public int passType;
    public int gameStateId;
    public string nameTarget1;
    public string nameTarget2;
    public string comment;
}


/// <summary>
/// Record type for the plots table, filled by CreateScenario; each row has int fields plus a
/// dialogId string.
/// </summary>
[System.Serializable]
public class PBScenarioConf
{
    public int pk;
    public int serialIndex;
    public int roleId;
    public int leftSide;
    public int animationType;
    public int expressionType;
    public string dialogId;
    public int dialogType;
    public int paramType1;
    public int paramType2;
    public int paramType3;
    public int relationParam;
}
