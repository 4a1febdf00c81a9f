/*
 * Reads game configuration tables stored as JSON text assets under a Unity Resources folder and
 * turns them into typed config objects. Every loader calls fileToJsonObj, which loads the asset
 * through loadFileString and parses it with SimpleJSON. The loader then treats the root as an
 * array of objects, copies named fields from each row into a new config, and appends it to the
 * caller's list. Most loaders clear the list first, so a repeat call replaces earlier contents,
 * but loadRoleWish and loadOperations append to whatever the list already holds. loadDishes and
 * loadInstances read two files each: they index the first by id in a dictionary so rows of the
 * second can be attached as children. loadGameCfg writes into static GameConfig fields instead of
 * a list.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
/// <summary>
/// Has only static methods and no fields, so nothing is cached between calls and every loader
/// rereads and reparses its asset each time it runs.
/// </summary>
public class JsonLoader
{
    /// <summary>
    /// Resources.Load takes a path relative to a Resources folder, without the file extension, so
    /// "Json/skills" finds a text asset such as Resources/Json/skills.json. If no asset is found,
    /// Load returns null and reading .text throws NullReferenceException. If the asset is not a
    /// TextAsset, the cast throws InvalidCastException.
    /// </summary>
    static string loadFileString(string jsonPath)
    {
        return ((TextAsset)UnityEngine.Resources.Load(jsonPath)).text;
    }

    /// <summary>
    /// Parses the whole asset text into a SimpleJSON node tree in one pass; callers then read
    /// fields through the node's string indexer.
    /// </summary>
    static JSONNode fileToJsonObj(string jsonPath)
    {
        return JSON.Parse(loadFileString(jsonPath));
    }

    /// <summary>
    /// Replaces the caller's list with one SkillConfig per object in the skills array, including
    /// each skill's list of dish ids.
    /// </summary>
    public static void loadSkills(ref List<SkillConfig> list)
    {
        // The file is parsed before the list is cleared, so a missing or unparsable asset throws
        // and leaves the caller's previous contents intact. A bad row later on leaves only the
        // rows read before it.
        JSONNode root_lv = fileToJsonObj("Json/skills");
        list.Clear();
        // The "as" cast yields null when the root is not an array, and the foreach then throws
        // NullReferenceException. The same holds for every loader in this class.
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            // Each array element is expected to be an object. If it is not, jo is null and the
            // first indexer below throws.
            JSONObject jo = p.Value as JSONObject;

            SkillConfig cfg = new SkillConfig();
            // SimpleJSON's implicit conversions turn each field node into int, string or bool on
            // assignment, so no explicit parsing is needed here.
            int id = jo["id"];
            int type = jo["type"];
            int level = jo["level"];
            string name = jo["name"];
            bool cb_Can_learn = jo["bPlayerCanLearn"];

            cfg.id = id;
            cfg.type = type;
            cfg.level = level;
            cfg.name = name;
            cfg.bPlayerCanLearn = cb_Can_learn;

            // "dishes" must be an array. If it is missing or has another type, the cast gives null
            // and reading Count throws.
            JSONArray dish_can_learn_arr = jo["dishes"] as JSONArray;
            List<int> dish_can_learn = new List<int>();
            for (int i = 0; i < dish_can_learn_arr.Count; ++i)
            {
                // Each entry is read as a long, then cast to int under C#'s default unchecked
                // arithmetic. A value that fits passes unchanged (7 stays 7), while one beyond int
                // range keeps only its low 32 bits (4294967297 becomes 1).
                dish_can_learn.Add((int)dish_can_learn_arr[i].AsLong);
            }
            cfg.dishes = dish_can_learn;
            list.Add(cfg);
        }
    }


    /// <summary>
    /// Replaces the list with one UnlockConfig per row. month, day and functionId are copied as
    /// plain ints with no range check here.
    /// </summary>
    public static void loadUnlock(ref List<UnlockConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/unlock");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            UnlockConfig cfg = new UnlockConfig();
            int id = jo["id"];
            string name = jo["name"];
            int month = jo["month"];
            int day = jo["day"];
            int functionId = jo["functionId"];
            bool bShowHint = jo["bShowHint"];

            // Fields are assigned one to one from the locals above; nothing is derived or
            // validated.
            cfg.id = id;
            cfg.name = name;
            cfg.month = month;
            cfg.day = day;
            cfg.functionId = functionId;
            cfg.bShowHint = bShowHint;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one PeopleConfig per row. It copies scalar traits, three feedback
    /// values and the "rawBodyParts" id array.
    /// </summary>
    public static void loadPeople(ref List<PeopleConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/people");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            PeopleConfig cfg = new PeopleConfig();
            int id = jo["id"];
            string name = jo["name"];
            string modelName = jo["modelName"];
            int gender = jo["gender"];
            int age = jo["age"];
            // The JSON key is "occupationID" with a capital ID, and it is stored in
            // cfg.occupationID below.
            int occupationId = jo["occupationID"];
            int reputation_coef = jo["reputationCoef"];
            int personality = jo["personality"];
            int base_moral = jo["baseMoral"];
            int base_salary = jo["baseSalary"];
            int spicy = jo["spicy"];
            int ripe = jo["ripe"];

            int feedBackOverSpicy = jo["feedBackOverSpicy"];
            int feedBackOverRaw = jo["feedBackOverRaw"];
            int feedBackOverRipe = jo["feedBackOverRipe"];

            // "rawBodyParts" must be an array. Its entries go through the same long-to-int cast as
            // the skill dish ids.
            JSONArray body_parts_raw_arr = jo["rawBodyParts"] as JSONArray;
            List<int> body_parts = new List<int>();
            for(int i =0;i<body_parts_raw_arr.Count;++i)
            {
                body_parts.Add((int)body_parts_raw_arr[i].AsLong);
            }
            // The body-part list is set before the scalar fields. Neither step reads the other, so
            // the order has no effect.
            cfg.rawBodyParts = body_parts;

            cfg.id = id;
            cfg.name = name;
            cfg.modelName = modelName;
            cfg.gender = gender;
            cfg.age = age;
            cfg.occupationID = occupationId;
            cfg.reputationCoef = reputation_coef;
            cfg.personality = personality;
            cfg.baseMoral = base_moral;
            cfg.baseSalary = base_salary;
            cfg.spicy = spicy;
            cfg.ripe = ripe;

            cfg.feedBackOverSpicy = feedBackOverSpicy;
            cfg.feedBackOverRaw = feedBackOverRaw;
            cfg.feedBackOverRipe = feedBackOverRipe;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one IngredientConfig per row, copying price, kind, slot, starter and
    /// shop fields unchanged.
    /// </summary>
    public static void loadIngredients(ref List<IngredientConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/ingredients");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            IngredientConfig cfg = new IngredientConfig();
            int id = jo["id"];
            string name = jo["name"];
            int price = jo["price"];
            int kind = jo["kind"];
            int slot_id = jo["slotID"];
            bool cb_starter = jo["bStarter"];
            int starter_equipment = jo["starterEquipment"];

            bool cb_auto_add_to_production = jo["bAutoAddToProduction"];

            int spicy = jo["spicy"];
            // The "season" key is held in this local and lands in cfg.season below.
            int ripe = jo["season"];
            int shopId = jo["shopID"];

            cfg.id = id;
            cfg.name = name;
            cfg.price = price;
            cfg.kind = kind;
            cfg.slotID = slot_id;
            cfg.bStarter = cb_starter;
            cfg.starterEquipment = starter_equipment;
            
            cfg.bAutoAddToProduction = cb_auto_add_to_production;
            cfg.spicy = spicy;
            cfg.season = ripe;
            cfg.shopID = shopId;
            list.Add(cfg);
        }
    }

    /// <summary>
    /// Builds DishConfig objects from the dishes file, then attaches each row of the productionStep
    /// file to its dish by dishID. Only fully linked dishes are copied into the list.
    /// </summary>
    public static void loadDishes(ref List<DishConfig> list)
    {
        {
            var root_lv = fileToJsonObj("Json/dishes");
            // The list is cleared after the dishes file parses but before any row is read. A
            // duplicate id or an orphaned step therefore leaves the caller with an empty list.
            list.Clear();
            // Maps dish id to config so production steps can find their dish. Dictionary.Add
            // throws ArgumentException on a repeated id, which aborts the whole load.
            Dictionary<int, DishConfig> tmp_dic = new Dictionary<int, DishConfig>();
            JSONArray arr = root_lv as JSONArray;
            foreach (KeyValuePair<string, JSONNode> p in arr)
            {
                var jo = p.Value as JSONObject;

                DishConfig cfg = new DishConfig();
                int id = jo["id"];
                string name = jo["name"];
                int category = jo["category"];

                bool cb_time_limit = jo["bTotalTimeLimit"];
                int min_total_time = jo["minTotalTime"];
                int max_total_time = jo["maxTotalTime"];

                bool cb_drag_into_container = jo["bDragIntoContainerToComplete"];
                int base_price = jo["basePrice"];

                bool cb_semi_product = jo["bSemiProduct"];
                int ingredient_for_semi_product = jo["ingredientForSemiProduct"];
                int shopId = jo["shopID"];
                bool cb_hot = jo["bHot"];
                string desc = jo["desc"];

                cfg.id = id;
                cfg.name = name;
                cfg.category = category;

                cfg.bTotalTimeLimit = cb_time_limit;
                cfg.minTotalTime = min_total_time;
                cfg.maxTotalTime = max_total_time;

                cfg.bDragIntoContainerToComplete = cb_drag_into_container;
                cfg.basePrice = base_price;

                cfg.bSemiProduct = cb_semi_product;
                cfg.ingredientForSemiProduct = ingredient_for_semi_product;
                cfg.shopID = shopId;

                cfg.bHot = cb_hot;
                cfg.desc = desc;
                tmp_dic.Add(cfg.id, cfg);
            }

            // The step file must be read only after every dish is in tmp_dic, since each step
            // looks up its parent by dishID.
            var root_lv2 = fileToJsonObj("Json/productionStep");
            JSONArray arr2 = root_lv2 as JSONArray;
            foreach (KeyValuePair<string, JSONNode> p in arr2)
            {
                var jo = p.Value as JSONObject;

                // Each row becomes one ProductionStep owned by the dish it names.
                DishConfig.ProductionStep cfg = new DishConfig.ProductionStep();
                int id =  jo["id"];
                int ingredient_id = jo["ingredientID"];
                int equipment_id = jo["equipmentID"];
                int gesture_id = jo["gestureID"];
                int order = jo["order"];
                bool cb_time_limit = jo["bTimeLimit"];
                int min_time = jo["minTime"];
                int best_time = jo["bestTime"];
                int max_time = jo["maxTime"];

                bool cb_auto_next_step = jo["bAutoNextStep"];
                int output_count = jo["outputCount"];

                bool cb_can_skip = jo["bCanSkip"];
                int dish_id = jo["dishID"];

                // The key is spelled "bIngnoreOrder" in the data, and its value is stored in
                // cfg.bIgnoreOrder.
                bool cb_ignore_order = jo["bIngnoreOrder"];

                cfg.ingredientID = ingredient_id;
                cfg.equipmentID = equipment_id;
                cfg.gestureID = gesture_id;
                cfg.order = order;
                cfg.bTimeLimit = cb_time_limit;
                cfg.maxTime = max_time;
                cfg.bAutoNextStep = cb_auto_next_step;
                cfg.bCanSkip = cb_can_skip;
                cfg.bIgnoreOrder = cb_ignore_order;

                // The data key is spelled "possbileOrders". Each entry uses SimpleJSON's int
                // conversion directly and is appended to the step's possibleOrders list.
                JSONArray possible_orders_arr = jo["possbileOrders"] as JSONArray;
                for (int i = 0; i < possible_orders_arr.Count; ++i)
                {
                    cfg.possibleOrders.Add((int)possible_orders_arr[i]);
                }

                //跟dish关联一下
                DishConfig find;
                // TryGetValue sets find to null when the id is absent, so the null check below is
                // the not-found test.
                tmp_dic.TryGetValue(dish_id, out find);
                if (find != null)
                {
                    // Steps are appended in the order they appear in the productionStep file. They
                    // are not sorted by their order field here, so a dish's steps list follows
                    // file order.
                    find.steps.Add(cfg);
                }
                else
                {
                    //error occured, not found
                    throw new Exception();
                }
            }

            //加到list中
            foreach (var p in tmp_dic)
            {
                // Dishes reach the caller's list only after every step has been attached, so a
                // successful call never exposes a dish with some of its steps missing.
                list.Add(p.Value);
            }
        }
    }

    /// <summary>
    /// Replaces the list with one ObjectLevelConfig per row. Each row describes one level of an
    /// object, with its upgrade cost, price, counts and production step fields.
    /// </summary>
    public static void loadObjectLevels(ref List<ObjectLevelConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/objectLevels");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        //获取每一行json
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {

            JSONObject jo = p.Value as JSONObject;

            ObjectLevelConfig cfg = new ObjectLevelConfig();
            int id = jo["id"];
            int object_id = jo["objectID"];
            int level = jo["level"];
            int upgrade_cost = jo["upgradeCost"];
            // The JSON key "basePrice" is held in the local price and stored as cfg.basePrice.
            int price = jo["basePrice"];
            string name = jo["name"];
            int outputCount = jo["outputCount"];
            int objectCount = jo["objectCount"];
            int productionStepID = jo["productionStepID"];
            int productionStepTime = jo["productionStepTime"];
            int shopId = jo["shopID"];


            cfg.id = id;
            cfg.objectID = object_id;
            cfg.level = level;
            cfg.upgradeCost = upgrade_cost;
            cfg.basePrice = price;
            cfg.name = name;
            cfg.objectCount = objectCount;
            cfg.outputCount = outputCount;
            cfg.productionStepID = productionStepID;
            cfg.productionStepTime = productionStepTime;
            cfg.shopID = shopId;


            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one ContainerConfig per row, including its array of slot ids.
    /// </summary>
    public static void loadContainers(ref List<ContainerConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/containerConf");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            ContainerConfig cfg = new ContainerConfig();
            int id = jo["id"];
            string name = jo["name"];
            int equip_id = jo["equipId"];

            // "slots" must be an array. A missing or non-array value makes the Count read in the
            // loop throw.
            JSONArray slots_arr = jo["slots"] as JSONArray;


            cfg.id = id;
            cfg.name = name;
            cfg.equipId = equip_id;
            // Slot ids are appended to cfg.slots in array order after the scalar fields are set.
            // Each id uses SimpleJSON's int conversion.
            for (int i = 0; i < slots_arr.Count; ++i)
            {
                    cfg.slots.Add((int)slots_arr[i]);

            }

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one EquipmentConfig per row. It copies flags, progress-bar offsets,
    /// animation timing and two id arrays.
    /// </summary>
    public static void loadEquips(ref List<EquipmentConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/equips");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;


            EquipmentConfig cfg = new EquipmentConfig();
            int id = jo["id"];
            string name = jo["name"];

            bool cb_multi_copy_allowed = jo["bMultiCopyAllowed"];
            int slot_id = jo["slotID"];

            bool cb_drag_into_container = jo["bDragIntoContainerToComplete"];
            bool cb_auto_product_dish = jo["bAutoProductDish"];
            bool cb_no_time = jo["bProductionTakeNoTime"];
            int dish_id = jo["dishID"];
            // The JSON key "bHeater" goes through the local bBeater into cfg.bHeater.
            bool bBeater = jo["bHeater"];
            // pbarOffsetX, pbarOffsetY and workingAnimInterval use SimpleJSON's float conversion,
            // so fractional values in the data are kept.
            float pbarOffsetX = jo["pbarOffsetX"];
            float pbarOffsetY = jo["pbarOffsetY"];
            bool bOutputInSelf = jo["bOutputInSelf"];
            int workingAnimFrames = jo["workingAnimFrames"];
            float workingAnimInterval = jo["workingAnimInterval"];
            bool bMainQueue = jo["bMainQueue"];

            cfg.id = id;
            cfg.name = name;
            cfg.bDragIntoContainerToComplete = cb_drag_into_container;
            cfg.bAutoProductDish = cb_auto_product_dish;
            cfg.bProductionTakeNoTime = cb_no_time;
            cfg.bHeater = bBeater;
            cfg.pbarOffsetX = pbarOffsetX;
            cfg.pbarOffsetY = pbarOffsetY;
            cfg.bOutputInSelf = bOutputInSelf;

            cfg.workingAnimFrames = workingAnimFrames;
            cfg.workingAnimInterval = workingAnimInterval;

            cfg.bMainQueue = bMainQueue;

            // Both "autoProductIngredients" and "dishIDs" must be arrays. Their entries are
            // appended to lists on cfg in file order.
            JSONArray ingredients = jo["autoProductIngredients"] as JSONArray;
            for (int i = 0; i < ingredients.Count; ++i)
            {
                cfg.autoProductIngredients.Add((int)ingredients[i]);
            }

            JSONArray dish_id_arr = jo["dishIDs"] as JSONArray;
            for (int i = 0; i < dish_id_arr.Count; ++i)
            {
                cfg.dishIDs.Add((int)dish_id_arr[i]);
            }

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one ShopConfig per row, including the ids in its
    /// "possibleBasicDishes" array.
    /// </summary>
    public static void loadShops(ref List<ShopConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/shops");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            ShopConfig cfg = new ShopConfig();
            int id = jo["id"];
            string name = jo["name"];
            bool cb_playeruse = jo["bPlayerUse"];
            int newShopCost = jo["newShopCost"];

            cfg.id = id;
            cfg.name = name;
            cfg.bPlayerUse = cb_playeruse;

            cfg.newShopCost = newShopCost;

            // "possibleBasicDishes" must be an array. Each entry is converted to int and appended
            // to cfg.possibleBasicDishes.
            JSONArray dishes_arr = jo["possibleBasicDishes"] as JSONArray;
            for (int i = 0; i < dishes_arr.Count; ++i)
            {
                cfg.possibleBasicDishes.Add((int)dishes_arr[i]);
            }

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Builds InstanceConfig objects from the instances file, then attaches each customerOccurance
    /// row to its instance by levelID.
    /// </summary>
    public static void loadInstances(ref List<InstanceConfig> list)
    {
        // Unlike most loaders, this clears the list before any file is read. A missing asset, a
        // duplicate id or an unmatched levelID therefore leaves the list empty.
        list.Clear();
        {
            JSONNode root_lv = fileToJsonObj("Json/instances");
            Dictionary<int, InstanceConfig> tmp_dic = new Dictionary<int, InstanceConfig>();

            JSONArray arr = root_lv as JSONArray;

            foreach (KeyValuePair<string, JSONNode> p in arr)
            {
                JSONObject jo = p.Value as JSONObject;
            
                InstanceConfig cfg = new InstanceConfig();
                int id = jo["id"];
                string name = jo["name"];
                int baseWaitTimeOfCustomer = jo["baseWaitTimeOfCustomer"];
                // The value of the "shopType" key is kept in this local and stored as
                // cfg.shopType.
                int customerCount = jo["shopType"];
                int totalTime = jo["totalTime"];
            
                cfg.id = id;
                cfg.name = name;
                cfg.baseWaitTimeOfCustomer = baseWaitTimeOfCustomer;
                cfg.shopType = customerCount;
                cfg.totalTime = totalTime;
            
                // Three success checkers and one failure checker each carry four ints (standard,
                // operator, value1, value2). They are copied verbatim and not interpreted here.
                int SuccessChecker_1_standard = jo["SuccessChecker_1_standard"];
                int SuccessChecker_1_operator = jo["SuccessChecker_1_operator"];
                int SuccessChecker_1_value1 = jo["SuccessChecker_1_value1"];
                int SuccessChecker_1_value2 = jo["SuccessChecker_1_value2"];
            
                cfg.SuccessChecker_1_standard = SuccessChecker_1_standard;
                cfg.SuccessChecker_1_operator = SuccessChecker_1_operator;
                cfg.SuccessChecker_1_value1 = SuccessChecker_1_value1;
                cfg.SuccessChecker_1_value2 = SuccessChecker_1_value2;
            
                int SuccessChecker_2_standard = jo["SuccessChecker_2_standard"];
                int SuccessChecker_2_operator = jo["SuccessChecker_2_operator"];
                int SuccessChecker_2_value1 = jo["SuccessChecker_2_value1"];
                int SuccessChecker_2_value2 = jo["SuccessChecker_2_value2"];
            
                cfg.SuccessChecker_2_standard = SuccessChecker_2_standard;
                cfg.SuccessChecker_2_operator = SuccessChecker_2_operator;
                cfg.SuccessChecker_2_value1 = SuccessChecker_2_value1;
                cfg.SuccessChecker_2_value2 = SuccessChecker_2_value2;
            
                int SuccessChecker_3_standard = jo["SuccessChecker_3_standard"];
                int SuccessChecker_3_operator = jo["SuccessChecker_3_operator"];
                int SuccessChecker_3_value1 = jo["SuccessChecker_3_value1"];
                int SuccessChecker_3_value2 = jo["SuccessChecker_3_value2"];
            
                cfg.SuccessChecker_3_standard = SuccessChecker_3_standard;
                cfg.SuccessChecker_3_operator = SuccessChecker_3_operator;
                cfg.SuccessChecker_3_value1 = SuccessChecker_3_value1;
                cfg.SuccessChecker_3_value2 = SuccessChecker_3_value2;
            
                int FailureChecker_1_standard = jo["FailureChecker_1_standard"];
                int FailureChecker_1_operator = jo["FailureChecker_1_operator"];
                int FailureChecker_1_value1 = jo["FailureChecker_1_value1"];
                int FailureChecker_1_value2 = jo["FailureChecker_1_value2"];
            
                cfg.FailureChecker_1_standard = FailureChecker_1_standard;
                cfg.FailureChecker_1_operator = FailureChecker_1_operator;
                cfg.FailureChecker_1_value1 = FailureChecker_1_value1;
                cfg.FailureChecker_1_value2 = FailureChecker_1_value2;
            
                // These three fields are assigned straight from the nodes, relying on SimpleJSON's
                // implicit conversion to each field's declared type.
                cfg.description = jo["description"];
                cfg.challengeType = jo["challengeType"];
                cfg.date = jo["date"];

                // A repeated instance id makes Dictionary.Add throw ArgumentException and ends the
                // load.
                tmp_dic.Add(cfg.id, cfg);
            }

            //related
            var root_lv2 = fileToJsonObj("Json/customerOccurance");
            // This file must be read after every instance is indexed, because each row is matched
            // to its instance by levelID.
            JSONArray arr2 = root_lv2 as JSONArray;
            foreach (KeyValuePair<string, JSONNode> p in arr2)
            {
                var jo = p.Value as JSONObject;

                InstanceConfig.CustomerOccurance cfg = new InstanceConfig.CustomerOccurance();
                int id = jo["id"];
                int customerId = jo["customerID"];
                int timeShowup = jo["timeShowup"];
                int levelID = jo["levelID"];

                // "dishesWanted" must be an array. Each entry is converted to int and appended to
                // the occurrence's list.
                JSONArray dishes_arr = jo["dishesWanted"] as JSONArray;
                for (int i = 0; i < dishes_arr.Count; ++i)
                {
                    cfg.dishesWanted.Add((int)dishes_arr[i]);
                }

                cfg.customerID = customerId;
                cfg.timeShowup = timeShowup;

                //跟关卡关联一下
                InstanceConfig find;
                // A levelID with no matching instance leaves find null, which leads to the
                // exception below.
                tmp_dic.TryGetValue(levelID, out find);
                if (find != null)
                {
                    // Occurrences are appended in file order, so an instance's customers list
                    // follows the order of the customerOccurance file.
                    find.customers.Add(cfg);
                }
                else
                {
                    //error occured, not found
                    throw new Exception();
                }
            }

            //加到list中
            foreach (var p in tmp_dic)
            {
                // Instances are copied out only after all occurrences are linked, so a successful
                // call never exposes a partly filled customers list.
                list.Add(p.Value);
            }
        }
    }


    /// <summary>
    /// Replaces the list with one ClothConfig per row. The stored id is computed from other fields,
    /// not taken from the row.
    /// </summary>
    public static void loadClothes(ref List<ClothConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/clothes");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            ClothConfig cfg = new ClothConfig();
            string name = jo["name"];
            int gender = jo["gender"];
            int ageType = jo["ageType"];
            int mainIndex = jo["mainIdx"];
            int subIndex = jo["subIndex"];
            int haveMask = jo["haveMask"];
            // The "id" read here is not used. The stored id comes from the call below.
            int id = jo["id"];

            

            cfg.name = name;
            cfg.gender = gender;
            cfg.ageType = ageType;
            cfg.mainIdx = mainIndex;
            cfg.subIndex = subIndex;
            cfg.haveMask = haveMask;
            // This must follow the three assignments above, because it reads cfg.gender,
            // cfg.ageType and cfg.mainIdx. The id comes from Character.GetClothMainIndex with
            // those values, replacing the JSON "id".
            cfg.id = Character.GetClothMainIndex(cfg.gender, cfg.ageType, cfg.mainIdx);

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one PBScenarioConf per row. Each row's pk is its key, and rows also
    /// carry a serial index, role, side, animation, dialog and three parameter fields.
    /// </summary>
    public static void loadScenario(ref List<PBScenarioConf> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/scenarioConf");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            PBScenarioConf cfg = new PBScenarioConf();
            int pk = jo["pk"];
            int serialIndex = jo["serialIndex"];
            int roleId = jo["roleId"];
            int leftSide = jo["leftSide"];
            int animationType = jo["animationType"];
            int expressionType = jo["expressionType"];
            // dialogId is read as a string, while the other fields in this row are ints.
            string dialogId = jo["dialogId"];
            int dialogType = jo["dialogType"];
            int paramType1 = jo["paramType1"];
            int paramType2 = jo["paramType2"];
            int paramType3 = jo["paramType3"];
            int relationParam = jo["relationParam"];

            cfg.pk = pk;
            cfg.serialIndex = serialIndex;
            cfg.roleId = roleId;
            cfg.leftSide = leftSide;
            cfg.animationType = animationType;
            cfg.expressionType = expressionType;
            cfg.dialogId = dialogId;
            cfg.dialogType = dialogType;
            cfg.paramType1 = paramType1;
            cfg.paramType2 = paramType2;
            cfg.paramType3 = paramType3;
            cfg.relationParam = relationParam;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one GuideDetailConf per row, linking a guide id and step to a
    /// scenario, a game state and two target names.
    /// </summary>
    public static void loadNBGuideDetails(ref List<GuideDetailConf> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/guideDetailConf");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            GuideDetailConf cfg = new GuideDetailConf();
            int guideGid = jo["guideGid"];
            int scenarioId = jo["scenarioId"];
            int step = jo["step"];
            int passType = jo["passType"];
            int gameStateId = jo["gameStateId"];
            // nameTarget1, nameTarget2 and comment are copied as strings without checks.
            string nameTarget1 = jo["nameTarget1"];
            string nameTarget2 = jo["nameTarget2"];
            string comment = jo["comment"];

            cfg.guideGid = guideGid;
            cfg.scenarioId = scenarioId;
            cfg.step = step;
            cfg.passType = passType;
            cfg.gameStateId = gameStateId;
            cfg.nameTarget1 = nameTarget1;
            cfg.nameTarget2 = nameTarget2;
            cfg.comment = comment;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one randomNamesConfig per row. Each row holds one surname and one
    /// female and one male first name.
    /// </summary>
    public static void loadRandomNames(ref List<randomNamesConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/randomNames");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            randomNamesConfig cfg = new randomNamesConfig();
            int id = jo["id"];
            string surName = jo["surName"];
            string femaleFirstName = jo["femaleFirstName"];
            string maleFirstName = jo["maleFirstName"];

            cfg.id = id;
            cfg.surName = surName;
            cfg.femaleFirstName = femaleFirstName;
            cfg.maleFirstName = maleFirstName;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one cityBuildingNameConfig per row, copying category, name parts,
    /// description and shop type.
    /// </summary>
    public static void loadBuildingNames(ref List<cityBuildingNameConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/cityBuildingNames");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            cityBuildingNameConfig cfg = new cityBuildingNameConfig();
            int id = jo["id"];

            int category = jo["category"];
            string surName = jo["surName"];
            string preName = jo["preName"];
            string desc = jo["desc"];
            int shopType = jo["shopType"];

            cfg.id = id;
            cfg.category = category;
            cfg.surName = surName;
            cfg.preName = preName;
            cfg.desc = desc;
            cfg.shopType = shopType;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one CustomerSpecialBehaviorConfig per row. The four modifiers are
    /// floats, and the timing, special, career and unlock fields are ints.
    /// </summary>
    public static void loadCustomerBehaviors(ref List<CustomerSpecialBehaviorConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/customerBehaviors");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            CustomerSpecialBehaviorConfig cfg = new CustomerSpecialBehaviorConfig();
            int id = jo["id"];
            string name = jo["name"];
            // Float conversion keeps fractional modifiers from the data, such as 0.5, which an int
            // conversion would truncate.
            float waitTimeModifier = jo["waitTimeModifier"];
            float payModifier = jo["payModifier"];
            float relationValueModifier = jo["relationValueModifier"];
            float otherCustomersModifier = jo["otherCustomersModifier"];
            int timeParam = jo["timeParam"];
            int special = jo["special"];
            int career = jo["career"];
            int unlockMonth = jo["unlockMonth"];
            int unlockDay = jo["unlockDay"];

            cfg.id = id;
            cfg.name = name;
            cfg.waitTimeModifier = waitTimeModifier;
            cfg.payModifier = payModifier;
            cfg.relationValueModifier = relationValueModifier;
            cfg.otherCustomersModifier = otherCustomersModifier;
            cfg.timeParam = timeParam;
            cfg.special = special;
            cfg.career = career;
            cfg.unlockMonth = unlockMonth;
            cfg.unlockDay = unlockDay;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one WorldEventConfig per row. Each row holds a trigger condition with
    /// three parameters and an effect type with three parameters.
    /// </summary>
    public static void loadWorldEvents(ref List<WorldEventConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/worldEvent");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            WorldEventConfig cfg = new WorldEventConfig();
            int id = jo["id"];
            string name = jo["name"];
            string desc = jo["desc"];
            int triggerCondition = jo["triggerCondition"];
            int triggerConditionParam1 = jo["triggerConditionParam1"];
            int triggerConditionParam2 = jo["triggerConditionParam2"];
            int triggerConditionParam3 = jo["triggerConditionParam3"];
            int effectType = jo["effectType"];
            int effectParam1 = jo["effectParam1"];
            int effectParam2 = jo["effectParam2"];
            int effectParam3 = jo["effectParam3"];

            cfg.id = id;
            cfg.name = name;
            cfg.desc = desc;
            cfg.triggerCondition = triggerCondition;
            cfg.triggerConditionParam1 = triggerConditionParam1;
            cfg.triggerConditionParam2 = triggerConditionParam2;
            cfg.triggerConditionParam3 = triggerConditionParam3;
            cfg.effectType = effectType;
            cfg.effectParam1 = effectParam1;
            cfg.effectParam2 = effectParam2;
            cfg.effectParam3 = effectParam3;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one BagItemConfig per row, copying value, category, price, param,
    /// shop type and region unchanged.
    /// </summary>
    public static void loadBagItems(ref List<BagItemConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/itemsInBag");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            BagItemConfig cfg = new BagItemConfig();
            int id = jo["id"];
            string name = jo["name"];
            string desc = jo["desc"];
            int value = jo["value"];
            int category = jo["category"];
            int basePrice = jo["basePrice"];
            int param = jo["param"];
            int shopType = jo["shopType"];
            int region = jo["region"];

            cfg.id = id;
            cfg.name = name;
            cfg.desc = desc;
            cfg.value = value;
            cfg.category = category;
            cfg.basePrice = basePrice;
            cfg.param = param;
            cfg.shopType = shopType;
            cfg.region = region;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Writes settings into static fields on GameConfig instead of filling a list. It has no return
    /// value, and later readers see whatever the last call stored.
    /// </summary>
    public static void loadGameCfg()
    {
        JSONNode root_lv = fileToJsonObj("Json/GameConfig");

        JSONArray arr = root_lv as JSONArray;
        // Only the first element of the array is applied, because of the break at the end. An
        // empty array leaves every GameConfig field unchanged.
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;
            int totalTimeForDailyMode = jo["totalTimeForDailyMode"];
            int customerBasicWaitDuration = jo["customerBasicWaitDuration"];
            int customerBasicWaitDurationInQueue = jo["customerBasicWaitDurationInQueue"];
            int checkerHardnessCount = jo["checkerHardnessCount"];

            // The JSON key "maxSteminaPerMonth" is held in steminaUnitPerMonth and stored in
            // GameConfig.maxSteminaPerMonth.
            int steminaUnitPerMonth = jo["maxSteminaPerMonth"];
            int deliveryTime = jo["ingredientDeliveryTime"];
            int warningThreshold = jo["ingredientWarningThreshold"];

            GameConfig.totalTimeForDailyMode = totalTimeForDailyMode;
            GameConfig.customerBasicWaitDuration = customerBasicWaitDuration;
            GameConfig.customerBasicWaitDurationInQueue = customerBasicWaitDurationInQueue;
            GameConfig.checkerHardnessCount = checkerHardnessCount;

            GameConfig.maxSteminaPerMonth = steminaUnitPerMonth;

            GameConfig.ingredientDeliveryTime = deliveryTime;
            GameConfig.ingredientWarningThreshold = warningThreshold;


            // Stops after the first row, so any further rows in the file have no effect.
            break;
        }
    }

    /// <summary>
    /// Does not clear the list before adding. Calling it twice with the same list yields every wish
    /// twice, so callers needing a single copy must pass an empty list.
    /// </summary>
    public static void loadRoleWish(ref List<RoleWishConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/wishes");
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            int id = jo["id"];
            int category = jo["category"];
            int dayz = jo["dayz"];
            int param1 = jo["param1"];
            int param2 = jo["param2"];
            int param3 = jo["param3"];
            int reward1 = jo["reward1"];
            int rewardCount1 = jo["rewardCount1"];
            int reward2 = jo["reward2"];
            int rewardCount2 = jo["rewardCount2"];
            int startDlg = jo["startDlg"];
            int acceptDlg = jo["acceptDlg"];
            int finishDlg = jo["finishDlg"];
            string name = jo["name"];
            string desc = jo["desc"];

            // The object initializer sets the same fields the other loaders assign line by line.
            // The result is the same, and any field not named keeps its default.
            RoleWishConfig cfg = new RoleWishConfig
            {
                id = id,
                category = category,
                dayz = dayz,
                param1 = param1,
                param2 = param2,
                param3 = param3,
                reward1 = reward1,
                rewardCount1 = rewardCount1,
                reward2 = reward2,
                rewardCount2 = rewardCount2,
                startDlg = startDlg,
                acceptDlg = acceptDlg,
                finishDlg = finishDlg,
                name = name,
                desc = desc
            };
            list.Add(cfg);
        }
    }

    /// <summary>
    /// Like loadRoleWish, this appends without clearing, so existing entries in the list stay ahead
    /// of the new ones.
    /// </summary>
    public static void loadOperations(ref List<OperationConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/operations");
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            int id = jo["id"];
            int category = jo["category"];
            int costType = jo["costType"];
            int costValue = jo["costValue"];
            int effectType = jo["effectType"];
            // effectValue uses the float conversion, unlike costValue and effectType, which are
            // ints.
            float effectValue = jo["effectValue"];
            string name = jo["name"];
            string desc = jo["desc"];

            OperationConfig cfg = new OperationConfig
            {
                id = id,
                category = category,
                costType = costType,
                costValue = costValue,
                effectType = effectType,
                effectValue = effectValue,
                name = name,
                desc = desc
            };

           

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one CareerConfig per row. Each row holds its names and descriptions
    /// and two id arrays, "socialCmds" and "skills".
    /// </summary>
    public static void loadCareers(ref List<CareerConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/career");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {

            JSONObject jo = p.Value as JSONObject;

            CareerConfig cfg = new CareerConfig();
            int id = jo["id"];
            int category = jo["category"];
            int level = jo["level"];
            
            string cName = jo["c_name"];
            string cDesc = jo["c_desc"];
            string lName = jo["l_name"];
            string lDesc = jo["l_desc"];

            cfg.id = id;
            cfg.category = category;
            cfg.level = level;
            cfg.c_name = cName;
            cfg.c_desc = cDesc;
            cfg.l_name = lName;
            cfg.l_desc = lDesc;

            // Both arrays go through the long-to-int cast used elsewhere. Each gets its own new
            // list, so socialCmds and skills never share one instance.
            JSONArray cmdIdsArr = jo["socialCmds"] as JSONArray;
            List<int> cmdIds = new List<int>();
            for (int i = 0; i < cmdIdsArr.Count; i++)
            {
                cmdIds.Add((int)cmdIdsArr[i].AsLong);
            }
            cfg.socialCmds = cmdIds;

            JSONArray skillsIdsArr = jo["skills"] as JSONArray;

            List<int> skillIds = new List<int>();
            for (int i = 0; i < skillsIdsArr.Count; i++)
            {
                skillIds.Add((int)skillsIdsArr[i].AsLong);
            }
            cfg.skills = skillIds;
            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one ChatQuizConfig per row. Answers A, B and C map to fields numbered
    /// 1, 2 and 3, and each answer has two int arrays.
    /// </summary>
    public static void loadChatQuiz(ref List<ChatQuizConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/chatQuiz");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            ChatQuizConfig cfg = new ChatQuizConfig();
            int id = jo["id"];
            int cat = jo["category"];
            string quizText = jo["quizText"];
            string answerA = jo["answerA"];
            string answerB = jo["answerB"];
            string answerC = jo["answerC"];
            int rlv = jo["relevance"];
            
            cfg.id = id;
            cfg.category = cat;
            cfg.quizText = quizText;
            // Answers A, B and C are stored as answer1, answer2 and answer3. The rsp and rspTxt
            // arrays below follow the same letter-to-number mapping.
            cfg.answer1 = answerA;
            cfg.answer2 = answerB;
            cfg.answer3 = answerC;
            cfg.relevance = rlv;

            JSONArray rsp2AnswerArr = jo["rsp2AnswerA"] as JSONArray;
            List<int> rsp2 = new List<int>();
            for (int i = 0; i < rsp2AnswerArr.Count; i++)
            {
                rsp2.Add((int)rsp2AnswerArr[i].AsLong);
            }
            cfg.rsp2Answer1 = rsp2;

            JSONArray rspTxt2AnswerArr = jo["rspTxt2AnswerA"] as JSONArray;
            // rsp2 is reassigned to a new list before each array. Without that, all six config
            // fields would point to one shared list holding every value.
            rsp2 = new List<int>();
            for (int i = 0; i < rspTxt2AnswerArr.Count; i++)
            {
                rsp2.Add((int)rspTxt2AnswerArr[i].AsLong);
            }
            cfg.rspTxt2Answer1 = rsp2;

            JSONArray rsp2ABArr = jo["rsp2AnswerB"] as JSONArray;
            rsp2 = new List<int>();
            for (int i = 0; i < rsp2ABArr.Count; i++)
            {
                rsp2.Add((int)rsp2ABArr[i].AsLong);
            }
            cfg.rsp2Answer2 = rsp2;

            JSONArray rspTxt2ABArr = jo["rspTxt2AnswerB"] as JSONArray;
            rsp2 = new List<int>();
            for (int i = 0; i < rspTxt2ABArr.Count; i++)
            {
                rsp2.Add((int)rspTxt2ABArr[i].AsLong);
            }
            cfg.rspTxt2Answer2= rsp2;

            JSONArray rsp2ACArr = jo["rsp2AnswerC"] as JSONArray;

            rsp2 = new List<int>();

            for (int i = 0; i < rsp2ACArr.Count; i++)
            {
                rsp2.Add((int)rsp2ACArr[i].AsLong);
            }
            cfg.rsp2Answer3 = rsp2;

            JSONArray rspTxt2ACArr = jo["rspTxt2AnswerC"] as JSONArray;
            rsp2 = new List<int>();
            for (int i = 0; i < rspTxt2ACArr.Count; i++)
            {
                rsp2.Add((int)rspTxt2ACArr[i].AsLong);
            }
            cfg.rspTxt2Answer3 = rsp2;

            list.Add(cfg);
        }
    }

    /// <summary>
    /// Replaces the list with one QueryConfig per row, keeping up to seven non-empty answers in
    /// A-to-G order.
    /// </summary>
    public static void loadQuery(ref List<QueryConfig> list)
    {
        JSONNode root_lv = fileToJsonObj("Json/query");
        list.Clear();
        JSONArray arr = root_lv as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;

            QueryConfig cfg = new QueryConfig();
            int id = jo["id"];
            string quizText = jo["quizText"];
            string answerA = jo["answerA"];
            string answerB = jo["answerB"];
            string answerC = jo["answerC"];
            string answerD = jo["answerD"];
            string answerE = jo["answerE"];
            string answerF = jo["answerF"];
            string answerG = jo["answerG"];


            cfg.id = id;
            
            cfg.quizText = quizText;

            // Empty answer strings are skipped, so the answers list is compacted. For example,
            // A="x", B="", C="y" gives ["x","y"], and "y" ends up at index 1, not 2.
            if (answerA.Length >= 1)
                cfg.answers.Add(answerA);

            if (answerB.Length >= 1)
                cfg.answers.Add(answerB);

            if (answerC.Length >= 1)
                cfg.answers.Add(answerC);

            if (answerD.Length >= 1)
                cfg.answers.Add(answerD);

            if (answerE.Length >= 1)
                cfg.answers.Add(answerE);

            if (answerF.Length >= 1)
                cfg.answers.Add(answerF);

            if (answerG.Length >= 1)
                cfg.answers.Add(answerG);

            // Each config is appended once its answers are gathered. A row with all seven answers
            // empty still gets a config with an empty answers list.
            list.Add(cfg);
        }
    }
}
