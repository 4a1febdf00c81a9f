/*
 * Defines serializable data records for a player's saved state: user, company, shops, employees,
 * dishes, character looks, bag items, settings and playback input. PBViewCompany, PBViewShop and
 * PBViewEmployee inherit the id, name, instruction map and two timing fields of PBViewManagable. A
 * company holds its shops and employees in lists, while a shop refers to a manager and chef and
 * keeps its own staff, equipment, ingredient, container and menu lists. PBViewShop.AddEffect is
 * the only method, turning an operation config into a timed entry in the shop's effects list.
 */
using System.Collections.Generic;
using Sandbox;

[System.Serializable]
public class PBUserSetting
{
    public string name;
    public int languageId;
    public int sceneBgId;
    public PBViewCharacter playerCharacter;
}

[System.Serializable]
public class Instruction
{
    public int type;
    /// <summary>
    /// Holds a list of ints next to a single float, so one Instruction can carry several integer
    /// arguments but only one float.
    /// </summary>
    public List<int> _intValue;
    public float valueFloat;
}

/// <summary>
/// Shared base for company, shop and employee records; instructions maps an int key to an
/// Instruction, so each key holds at most one instruction at a time.
/// </summary>
[System.Serializable]
public class PBViewManagable
{
    public int id;
    public string name;

    public System.Collections.Generic.Dictionary<int, Instruction> instructions = new System.Collections.Generic.Dictionary<int, Instruction>();
    public long timeLeftToApplyInstructions;
    public long dateTimeToApplyInstructions;
}
[System.Serializable]
public class PBViewCompany : PBViewManagable
{
    public double cash;
    public double loan;

    public int currentShopIdx;
    public List<PBViewShop> allShops = new List<PBViewShop>();
    public List<PBViewEmployee> allEmployees = new List<PBViewEmployee>();
}

[System.Serializable]
public class GeoInfo
{
    public int longitude;
    public int latitude;
    public int commerialRank;
}
[System.Serializable]
public class ShopInstanceStatus
{
    public string instanceName;
    public int stars;
    public bool checker1Completed;
    public bool checker2Completed;
    public bool checker3Completed;
}

[System.Serializable]
public class PBShopEffect
{
    public int effectId;
    public int effectType;
    public float param1;
    public int daysLeft;
}

[System.Serializable]
public class PBViewShop : PBViewManagable
{
	public int id;
    public int companyId;
    public int type;
    public GeoInfo geoInfo;
    public int rentPerDay;
    public int rawMaterialLevel;
    public int serviceStartTime;
    public int serviceEndTime;

    public long timeLastCollect;
    public int service_capacity;
    public int custom_flow_by_location;

    public PBViewEmployee manager;
    public PBViewEmployee chef;

    /// <summary>
    /// A new shop starts at storage level 1 with 5 grids and capacity 10; these defaults stay
    /// unless loaded data overwrites them.
    /// </summary>
    public int storageLv = 1;
    public int storageGridsCount = 5;
    public int storageCapacity = 10;

    public List<PBViewEmployee> staff = new List<PBViewEmployee>();
    public List<PBViewShopEquipment> equipments = new List<PBViewShopEquipment>();
    public List<PBViewShopIngedient> ingredients = new List<PBViewShopIngedient>();
    public List<PBViewShopContainer> containers = new List<PBViewShopContainer>();

    public List<PBViewDish> dishesOnMenu = new List<PBViewDish>();
    /// <summary>
    /// Unlike dishesOnMenu, which holds full PBViewDish records, this list holds only int values.
    /// </summary>
    public List<int> dishesPossbileButNotOnMenu = new List<int>();

    public List<PBViewShopCustomIngedientSlots> kindSlots = new List<PBViewShopCustomIngedientSlots>();

    public int cityID;
    public int blockID;
    public int buildingID;

	public int lastDayIncome;
    public int thisMonthIncome;
    public int totalIncome;
    public int lastDayDebt;
    public int thisMonthDebt;

    public int reputation;
    public int popularity;
    public bool bSelfOwned;
    public int rent;
    public bool bPlayerOperatingNow;
    public int lastAdvMonth;
    public int lastAdvDay;
    public int lastAdvYear;

    public int customerQueueCount;

    public List<ShopInstanceStatus> instanceHistory = new List<ShopInstanceStatus>();
    public List<PBViewShopIngedient> ingredientsBoughtWithDebt = new List<PBViewShopIngedient>();

    public List<PBShopEffect> effects = new List<PBShopEffect>();

    public int stars;
    public List<int> starHistory = new List<int>();

    /// <summary>
    /// Copies id, effectType and effectValue from the config into a new PBShopEffect, sets daysLeft
    /// to days, and appends the effect. For a config with id 7, effectType 2 and effectValue 3,
    /// called with no days argument, the new entry is {7, 2, 3, 1}. Nothing checks for an existing
    /// effect with the same id, so two calls add two entries. A null config throws before anything
    /// is added.
    /// </summary>
    public void AddEffect(OperationConfig op_cfg, int days = 1)
    {
        PBShopEffect e = new PBShopEffect();
        e.effectId = op_cfg.id;
        e.effectType = op_cfg.effectType;
        e.param1 = op_cfg.effectValue;
        e.daysLeft = days;

        effects.Add(e);
    }

	public int pointsLastMonth;
	public int pointsCurMonth;
}

[System.Serializable]
public class PBViewEmployeeSkill
{
    public int id;
    public int type;
    public int exp;
    public int level;
}

[System.Serializable]
public class PBViewShopEquipment
{
	public int id;
	public int type;
	public int level;
}
[System.Serializable]
public class PBViewShopContainer
{
	public int id;
	public int type;
	public int level;
}

[System.Serializable]
public class PBViewShopIngedient
{
	public int id;
	public int type;
	public int level;
	public int count;
    public int slotID;
}

[System.Serializable]
public class PBViewShopCustomIngedientSlots
{
	public int kind;
	public int level;
}

[System.Serializable]
public class PBViewEmployee : PBViewManagable
{
    public int characterId;
    public int shopId;
    public int companyId;
    public int title;
    public int reputationCoef;

    public int current_moral;
    public int current_salary;
    public int chef_exp;
    public int chef_level;
    public int mgr_exp;
    public int mgr_level;

    /// <summary>
    /// Chef and manager skills are kept in separate lists, each paired with its own exp and level
    /// fields above.
    /// </summary>
    public List<PBViewEmployeeSkill> chef_skills = new List<PBViewEmployeeSkill>();
    public List<PBViewEmployeeSkill> mgr_skills = new List<PBViewEmployeeSkill>();
}

[System.Serializable]
public class PBViewDish
{
    public int id;

    public string name;
    public int type;
    public int price;
    public int popularity;
    public int basePrice;
    public bool bNew;
}
[System.Serializable]
public class PBViewCharacter
{
    public int id;
    public int ageType;
    public int gender;

    public int cloth;
    public int clothDetail;
    public int faceType;
    public int eyeType;
    public int mouthType;
    public int hair;

    /// <summary>
    /// Skin, hair and cloth colours are each stored as three separate int channels; nothing here
    /// limits their range.
    /// </summary>
    public int skinColorR;
    public int skinColorG;
    public int skinColorB;

	public int hairColorR;
	public int hairColorG;
	public int hairColorB;

    public int clothColorR;
    public int clothColorG;
    public int clothColorB;

	/// <summary>
	/// Body coefficients default to 1.0, unlike the other fields here, which default to 0.
	/// </summary>
	public float heightCoef = 1.0f;
    public float strongCoef = 1.0f;
}

[System.Serializable]
public class PBViewBagItem
{
	public int itemID;
	public int itemCategory;
	public int level;
	public int count;
}

[System.Serializable]
public class PBViewUser
{
    public int id;
    public int exp;
    public int level;
    public int diamond;
    public string name;
    public int stemina;
    /// <summary>
    /// myCharacter uses Sandbox.Character rather than the PBViewCharacter record defined in this
    /// file.
    /// </summary>
    public Sandbox.Character myCharacter;
    public PBViewCompany myCompany;
    public int mana;

    public int grandGoal;

    public List<PBViewEmployeeSkill> chef_skills = new List<PBViewEmployeeSkill>();
    public List<PBViewEmployeeSkill> mgr_skills = new List<PBViewEmployeeSkill>();

    /// <summary>
    /// The bag is keyed by string, while each item also carries its own itemID and itemCategory, so
    /// the key and those fields are separate values.
    /// </summary>
    public Dictionary<string, PBViewBagItem> bag = new Dictionary<string, PBViewBagItem>();

    public bool bGuideEnabled;
    public int daysSinceLatestNewWish;

    public List<RoleWish> wishes = new List<RoleWish>();

    /// <summary>
    /// Both maps use int keys with bool values. Indexing a missing key throws, so an absent key is
    /// not the same as one mapped to false, and readers must handle missing keys.
    /// </summary>
    public Dictionary<int, bool> customerBehaviorUnlock = new Dictionary<int, bool>();
    public Dictionary<int, bool> bNBG_Played_Behaviors = new Dictionary<int, bool>();

	public int challengeTickets;

	public int tigerMachineTickets;
	public int tigerMachineTodayRewards;

    public bool bCafe;
    public bool bCity;
    public bool bCellPhone;
    public bool bPedia;
    public bool bOperation;
    public bool bCustomerBehavior;
    public bool bTakeoutOrder;
    public bool bWorldEvent;
    public bool bGoalReward;
    public bool bPlayerWish;
    public bool bCombo;
    public bool bBargain;

    public bool bNBG_Played_Takeout;
    public bool bNBG_Played_Combo;
    public bool bNBG_Played_DailyTask;
    public bool bNBG_Played_Skill;
    public bool bNBG_Played_Phone;
    public bool bNBG_Played_Bargin;
    public bool bNBG_Played_CustomerQueue;

    public int childhoodFriendId;

    public int foodAssoStuffId;


    public int tigerMachineBossId;
    public bool bDatingWithSomeone;
    public string datingInfoStr;
    public bool bDatingWithSomeoneFailed;
    public int roleIdOfDatingFailed;
}

/// <summary>
/// Groups config and version ids, a mode, a random seed and a flat int list of manipulations in one
/// serializable record.
/// </summary>
[System.Serializable]
public class PlaybackData
{
    public int configVersionId;
    public int versionId;
    public int mode;
    public int randomSeed;
    public List<int> manipulationsData = new List<int>();
}
