/*
 * Builds and runs a small simulated world. Cities are split into numbered blocks; each block gets
 * diagonal road tiles plus a grid of randomly typed buildings, and a population of characters
 * linked by marriage, parenthood, siblinghood and lovers. Each character gets a home block and
 * home building, and shop owners get an occupation. Create drives the build in a fixed order over
 * shared state (cityList, characterList, charRelations and the date fields), registering this
 * object as the static instance first. Afterwards TimeElipse, MonthElipse, OnStartNewDay and
 * OnStartNewMonth call UpdateWorld, which fires configured world events, moves non-player
 * characters within their home blocks and lets characters who share a building meet or chat.
 * Names, shop types, people and event tables come from App.Game, and several steps skip those
 * lookups when App.Game is null.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Random = UnityEngine.Random;


namespace Sandbox
{
    [System.Serializable]
    public class World
    {
        /// <summary>
        /// Points at the World whose Create ran last; Create sets it before generating anything.
        /// </summary>
        public static World instance;

        /// <summary>
        /// Created in Create only when no world was registered as instance yet; constructing a
        /// World leaves it unset.
        /// </summary>
        public RandomND randomND;

        /// <summary>
        /// Split across cities by integer division in CreateCities; CreateCharacters then draws
        /// each city's head count near that average.
        /// </summary>
        public int totalNPCCount = 200;
        /// <summary>
        /// Divisor for averageCityPopulation, so it must stay above zero; city IDs run from 0 to
        /// cityCount - 1.
        /// </summary>
        public int cityCount = 1;
        /// <summary>
        /// Number of blocks made per city, with block IDs 1 to citySize.
        /// </summary>
        public int citySize = 5;
        /// <summary>
        /// Building-grid height: CreateCityBlockBuildings walks y from 0 to this value - 1, while
        /// the road pass keeps road tiles with y up to this value inclusive.
        /// </summary>
        public int cityBlockTileRow = 28;
        /// <summary>
        /// Building-grid width: buildings use x from 0 to this value - 1, while the road pass keeps
        /// x up to this value inclusive.
        /// </summary>
        public int cityBlockTileCol = 5;
        /// <summary>
        /// Exclusive upper bound for random building types, passed to UnityEngine.Random.Range(int,
        /// int), whose max is never returned.
        /// </summary>
        public int totalCityBuildingType = CityBuildingType.totalType;


        /// <summary>
        /// Cities in creation order; CreateCity assigns IDs 0, 1, 2 in that same order, so
        /// cityList[c.cityID] finds a character's city.
        /// </summary>
        public List<City> cityList = new List<City>();
        /// <summary>
        /// Every generated character; GetCharacterByID scans this list and GenCharacterID counts
        /// it.
        /// </summary>
        public List<Character> characterList = new List<Character>();
        /// <summary>
        /// Relations searched by GetRelationOf2Char regardless of which character is stored as c1.
        /// </summary>
        public List<Relation> charRelations = new List<Relation>();

        /// <summary>
        /// Set by CreateCities, e.g. 200 NPCs over 1 city gives 200.
        /// </summary>
        public int averageCityPopulation;

        /// <summary>
        /// The date as it stood before the last TimeElipse or MonthElipse; IsDateYestoday and
        /// GetLastDateTimeString read it, and ResetDate zeroes all three parts.
        /// </summary>
        public int lastDate_year;
        public int lastDate_month;
        public int lastDate_day;
        // Set once the main screen has opened the report of the month that ended; a new day clears it.
        public bool bMonthReportPlayed;

        /// <summary>
        /// Calendar starting at year 1, month 1, day 1 after ResetDate; month wraps to 1 after 12
        /// and bumps the year.
        /// </summary>
        public int year;
        public int month;
        public int day;
        /// <summary>
        /// Step counter inside a day; TimeElipse starts a new day once it reaches timeInOneDay.
        /// </summary>
        public int time;

        /// <summary>
        /// With 1, every TimeElipse call completes a day.
        /// </summary>
        public int timeInOneDay = 1;

        /// <summary>
        /// 0, or on a Dice(50) roll in TimeElipse a random value from 1 to 3.
        /// </summary>
        public int currentWeatherType = 0;

        /// <summary>
        /// Replaced with a new Market by ClearWorld on each Create.
        /// </summary>
        public Market market;

        /// <summary>
        /// Events to show for the current update; UpdateWorldEvent clears and refills it.
        /// </summary>
        public List<WorldEventConfig> currentWorldEvents = new List<WorldEventConfig>();
        public rolePartsNew bodyPartsDB;

        /// <summary>
        /// One entry per NPC-run cafe, appended while blocks are built.
        /// </summary>
        public List<PBViewShop> npcCafeList = new List<PBViewShop>();

        /// <summary>
        /// Command table filled by InitInteractCmd from the constructor and searched by cmdID in
        /// GetInteractCmd.
        /// </summary>
        public List<InteractCmd> allInteractCmdList;

        /// <summary>
        /// Ingredient lists, challenge levels and take-out chance that world events edit;
        /// InitWorldEffect rebuilds it on Create, and events change it cumulatively from one update
        /// to the next.
        /// </summary>
        public WorldEffect currentWorldEffect;

        /// <summary>
        /// Builds only the body-part data and the command table; cities, characters and the date
        /// stay empty until Create runs.
        /// </summary>
        public World()
        {
            bodyPartsDB = new rolePartsNew();
            bodyPartsDB.InitData();
            Initialize();
        }


        /// <summary>
        /// Fills allInteractCmdList with ten fixed commands: ID 1 in category 1 and IDs 4 to 12 in
        /// category 2, so no command has ID 2 or 3. Commands open to every relation leave
        /// requiredRelationType unset; the rest list the relation types that allow them, and all
        /// but ID 7 also set a requiredRelation value.
        /// </summary>
        private void InitInteractCmd()
        {
            allInteractCmdList = new List<InteractCmd>();

            //聊天
            var n = new InteractCmd();
            // Each restricted command gets its own list; since commands hold the list by
            // reference, reusing one list would let later Adds change the allowed types of
            // commands already stored.
            List<int> rel_type = new List<int>();

            // Chat is the only category-1 command.
            n.cmdCategory = 1;
            n.cmdID = 1;
            n.cmdName = "聊天";
            // Chat carries 0.5; of the other commands only gift-giving (0) and asking for a gift
            // (-5) set baseValueDelta.
            n.baseValueDelta = 0.5f;

            // Open to any relation, so requiredRelationType stays null for this command.
            n.bAvailableForAllRelation = true;
            n.bAvailableForPlayer = true;
            allInteractCmdList.Add(n);


            //赠送礼物
            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 4;
            n.cmdName = "赠送礼物";
            n.baseValueDelta = 0f;

            n.coefForGoodness = 1;
            n.coefForDisposition = 1;

            n.bAvailableForAllRelation = true;
            n.bAvailableForPlayer = true;
            // bNeedData is set for IDs 4, 5, 7, 11 and 12 and left false for the rest.
            n.bNeedData = true;
            allInteractCmdList.Add(n);

            //要求礼物
            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 5;
            n.cmdName = "要求礼物";
            n.baseValueDelta = -5;

            n.coefForDisposition = 1;

            n.bAvailableForAllRelation = true;
            n.bAvailableForPlayer = true;
            n.bNeedData = true;
            allInteractCmdList.Add(n);

            //结为好友
            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 6;
            n.cmdName = "结为好友";

            n.coefForDisposition = 5;
            n.coefForDisposition = 1;

            n.bAvailableForAllRelation = false;
            n.bAvailableForPlayer = true;
            // Needs the friend threshold value and an acquaintance relation.
            n.requiredRelation = RelationValueForType.valueForFriend;
            rel_type.Add(RelationType.acquaintance);
            n.requiredRelationType = rel_type;

            allInteractCmdList.Add(n);

            //相约
            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 7;
            n.cmdName = "相约";

            n.coefForDisposition = 1;

            n.bAvailableForAllRelation = false;
            // Hidden from the player and limited to friend, lover or marriage relations, with no
            // relation value threshold set.
            n.bAvailableForPlayer = false;
            rel_type = new List<int>();
            rel_type.Add(RelationType.friend);
            rel_type.Add(RelationType.lover);
            rel_type.Add(RelationType.marrage);
            n.requiredRelationType = rel_type;
            n.bNeedData = true;

            allInteractCmdList.Add(n);


            //表白爱意
            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 8;
            n.cmdName = "表白爱意";

            n.coefForDisposition = 5;
            n.coefForDisposition = 1;

            n.bAvailableForAllRelation = false;
            n.bAvailableForPlayer = true;
            // Requires the lover threshold and a friend relation.
            n.requiredRelation = RelationValueForType.valueForLover;
            rel_type = new List<int>();
            rel_type.Add(RelationType.friend);
            n.requiredRelationType = rel_type;

            allInteractCmdList.Add(n);


            //求婚
            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 9;
            n.cmdName = "求婚";

            n.coefForDisposition = 50;
            n.coefForDisposition = 1;

            n.bAvailableForAllRelation = false;
            n.bAvailableForPlayer = true;
            // Requires the marriage threshold and a lover relation.
            n.requiredRelation = RelationValueForType.valueForMarrage;
            rel_type = new List<int>();
            rel_type.Add(RelationType.lover);
            n.requiredRelationType = rel_type;

            allInteractCmdList.Add(n);



            //暗恋

            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 10;
            n.cmdName = "暗恋";

            n.coefForDisposition = 0;
            n.coefForDisposition = -1;

            n.bAvailableForAllRelation = false;
            // Hidden from the player; friend threshold on a friend relation.
            n.bAvailableForPlayer = false;
            n.requiredRelation = RelationValueForType.valueForFriend;
            rel_type = new List<int>();
            rel_type.Add(RelationType.friend);

            n.requiredRelationType = rel_type;


            allInteractCmdList.Add(n);

            //求教

            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 11;
            n.cmdName = "求教";

            n.coefForDisposition = 5;
            n.coefForDisposition = -1;

            n.bAvailableForAllRelation = false;
            n.bAvailableForPlayer = true;
            // Uses the acquaintance threshold but allows only friend, lover and marriage relation
            // types.
            n.requiredRelation = RelationValueForType.valueForAcquaintance;
            rel_type = new List<int>();
            rel_type.Add(RelationType.friend);
            rel_type.Add(RelationType.lover);
            rel_type.Add(RelationType.marrage);

            n.requiredRelationType = rel_type;

            n.bNeedData = true;
            allInteractCmdList.Add(n);



            //指点（玩家主动指点

            n = new InteractCmd();
            n.cmdCategory = 2;
            n.cmdID = 12;
            n.cmdName = "指点";

            n.coefForDisposition = 5;
            n.coefForDisposition = -1;

            n.bAvailableForAllRelation = false;
            // Same relation rules as ID 11, but not available to the player.
            n.bAvailableForPlayer = false;
            n.requiredRelation = RelationValueForType.valueForAcquaintance;
            rel_type = new List<int>();

            rel_type.Add(RelationType.friend);
            rel_type.Add(RelationType.lover);
            rel_type.Add(RelationType.marrage);

            n.requiredRelationType = rel_type;

            n.bNeedData = true;
            allInteractCmdList.Add(n);

        }




        /// <summary>
        /// Generates a fresh world and runs the first update. The order matters: characters need
        /// cityList and averageCityPopulation, InitCharacterRelationship places each character in a
        /// block and fills residentList, AssignResidents needs those lists to pick home buildings
        /// and owners, and UpdateWorld moves characters inside their home blocks. UpdateWorldEvent
        /// runs here and again inside UpdateWorld.
        /// </summary>
        public void Create()
        {
            if (World.instance == null)
            {
                randomND = new RandomND();
            }
            // Registered before generation, so code reached during the build already sees this
            // world as instance.
            World.instance = this;
            ResetDate();
            // Empties cities, characters and relations and replaces the market, so a repeated
            // Create does not stack on the previous world.
            ClearWorld();

            CreateCities();
            CreateCharacters();
            InitCharacterRelationship();
            AssignResidents();
            InitWorldEffect();
            UpdateWorldEvent();

            UpdateWorld();

        }

        /// <summary>
        /// Leaves npcCafeList, allInteractCmdList, currentWorldEvents and the date fields
        /// untouched.
        /// </summary>
        public void ClearWorld()
        {
            market = new Market();
            cityList.Clear();
            characterList.Clear();
            charRelations.Clear();
        }


        /// <summary>
        /// time starts at 1; the zeroed last date matches no real calendar day until TimeElipse or
        /// MonthElipse records one.
        /// </summary>
        void ResetDate()
        {
            year = 1;
            month = 1;
            day = 1;
            time = 1;

            lastDate_day = 0;
            lastDate_month = 0;
            lastDate_year = 0;
        }


        void CreateCities()
        {


            //生成城市
            Debug.Log("开始创建城市...");
            // Integer division: 200 NPCs over 3 cities gives 66, dropping the remainder.
            averageCityPopulation = totalNPCCount / cityCount;
            for (int i = 0; i < cityCount; i++)
            {
                CreateCity(i);
            }
            Debug.Log("创建城市结束");



        }


        /// <summary>
        /// Adds city id, then blocks 1 to citySize, each laid out roads first and buildings second,
        /// because the building pass skips every coordinate the road pass recorded.
        /// </summary>
        private void CreateCity(int id)
        {

            var city = new City();
            city.cityID = id;
            city.cityName = "城市" + id;
            this.cityList.Add(city);

            for (int n = 1; n <= this.citySize; n++)
            {
                var block = new CityBlock();
                block.blockID = n;
                block.cityID = id;
                block.blockName = ("街区" + block.blockID);
                city.blockList.Add(block);
                CreateCityBlockRoads(block);
                CreateCityBlockBuildings(block);

                Debug.Log("生成" + block.blockName);
            }

            Debug.Log("生成" + city.cityName);


        }


        /// <summary>
        /// Lays two sets of diagonal road lines over the block, recording each tile in
        /// roadTileCoords and adding a road CityBuilding for it. In both passes count steps along a
        /// line, x = count / 2 moves one column every two steps, and i shifts the line by 6 rows;
        /// tiles with x above cityBlockTileCol or y outside 0 to cityBlockTileRow are skipped.
        /// </summary>
        void CreateCityBlockRoads(CityBlock block)
        {
            block.roadTileCoords.Clear();
            int i = 0;
            int j = 0;

            //这样生成的话，每个横排都可以生成5个建筑，所以应该是28个横排



            for (i = cityBlockTileCol - 1; i >= -cityBlockTileCol; i--)
            {
                int count = 0;
                for (j = -cityBlockTileRow; j < cityBlockTileRow; j++)
                {
                    // Example with defaults (28 rows, 5 columns), i = 4: count 0 gives x 0, y 27 -
                    // 0 - 24 = 3; count 1 gives x 0, y 2; count 2 gives x 1, y 1.
                    int x = count / 2;
					int y = (cityBlockTileRow - 1) - count - i * 6;
                    if (x > cityBlockTileCol || y < 0 || y > cityBlockTileRow)
                    {
                        count++;
                        continue;
                    }
                    // iii alternates 0 and 1 along the line.
                    int iii = count % 2;
                    City.tileCoord c = new City.tileCoord();
                    c.x = x;
                    c.y = y;
                    block.roadTileCoords.Add(c);

                    CityBuilding building = new CityBuilding();
                    building.x = x;
                    building.y = y;
                    building.isRoad = true;
                    // Type 0 marks first-pass (descending) tiles; the second pass uses 1 for plain
                    // road and 2 for a crossing.
                    building.buildingType = 0;
                    building.iii = iii;
                    block.buildings.Add(building);
                    count++;
                }
            }


            // This pass starts only after the first one is complete, so IsRoadCoord sees every
            // first-pass tile and can detect crossings.
            for (i = cityBlockTileCol - 1; i >= -cityBlockTileCol; i--)
            {
                int count = 0;
                for (j = -cityBlockTileRow; j < cityBlockTileRow; j++)
                {
                    int x = count / 2;
                    // Rises with count instead of falling. Example: i = 0, count 1 gives x 0, y 2,
                    // which the first pass already placed at i = 4, count 1, so this tile becomes
                    // type 2.
                    int y = 1 + count + i * 6;
                    if (x > cityBlockTileCol || y > cityBlockTileRow || y < 0)
                    {
                        count++;
                        continue;
                    }

                    int buildingType = 0;
                    if (IsRoadCoord(block, x, y))
                    {
                        buildingType = 2; //交叉路口
                    }
                    else
                    {
                        buildingType = 1;
                    }
                    int iii = count % 2;
                    // Set only in this pass; first-pass road entries keep the value CityBuilding
                    // starts with.
                    int sortingOrder = block.roadTileCoords.Count - count; //building 类的 sortingOrder 倒序就合适了

                    City.tileCoord c = new City.tileCoord();
                    c.x = x;
                    c.y = y;
                    // A crossing is not recorded twice in roadTileCoords, but a second
                    // CityBuilding is still added below, so buildings holds two entries for that
                    // coordinate.
                    if (!IsRoadCoord(block, x, y))
                    {
                        block.roadTileCoords.Add(c);
                    }

                    CityBuilding building = new CityBuilding();
                    building.x = x;
                    building.y = y;
                    building.isRoad = true;
                    building.buildingType = buildingType;
                    building.iii = iii;
                    building.sortingOrder = sortingOrder;
                    block.buildings.Add(building);
                    count++;
                }
            }

        }

        /// <summary>
        /// Linear scan of roadTileCoords; it runs once per grid cell during building placement, so
        /// cost grows with road count times grid size.
        /// </summary>
        bool IsRoadCoord(CityBlock block, int x, int y)
        {
            bool bIsRoad = false;
            for (int n = 0; n < block.roadTileCoords.Count; n++)
            {
                City.tileCoord c = block.roadTileCoords[n];

                if (c.x == x && c.y == y)
                {
                    bIsRoad = true;
                    break;
                }
            }
            return bIsRoad;
        }

        /// <summary>
        /// Fills every non-road cell of the building grid with a random type, then forces a set of
        /// required types to appear, reserves one cafe2 for the player and registers NPC cafes and
        /// shops. houseId is the building's index in block.buildings, the same index that
        /// homeLocation.buildingID and currentLocation.buildingID store elsewhere.
        /// </summary>
        void CreateCityBlockBuildings(CityBlock block)
        {
            int i = 0;
            int j = 0;
            int iii = 0;
            int sortingOrder = 0;

            // i is y (row) and j is x (column).
            for (i = 0; i < this.cityBlockTileRow; i++)
            {
                iii = i % 2;
                for (j = 0; j < this.cityBlockTileCol; j++)
                {
                    if (!this.IsRoadCoord(block, j, i))
                    {
                        // Range(2, total) never yields 0 or 1 here; those come only from the
                        // border rule below.
                        int rdt = UnityEngine.Random.Range(2, totalCityBuildingType);
                        // With the default five columns j never reaches 7, so every ingredientShop
                        // roll in this loop becomes a villa.
                        if (rdt == CityBuildingType.ingredientShop && j < 7)
                        {
                            rdt = CityBuildingType.villa;
                        }

                        // Border cells (with defaults x 0 or 4, or y 0, 1, 26 or 27) get type 0 or
                        // 1 instead, overriding the roll above.
                        if (j < 1 || j > (cityBlockTileCol - 2) || i < 2 || i > (cityBlockTileRow - 3))
                        {
                            rdt = UnityEngine.Random.Range(0, 2);
                        }

                        // The counter rises once per placed building, so with defaults the first
                        // gets 28 * 5 = 140 and each later one gets one less.
                        int iSortingOrder = cityBlockTileRow * cityBlockTileCol - sortingOrder;

                        CityBuilding building = new CityBuilding();
                        building.x = j;
                        building.y = i;
                        building.isRoad = false;
                        // A block-only type already present anywhere in buildings, road entries
                        // included, is swapped for a random villa, apartment or cafe; the
                        // replacement is not checked again.
                        if (CityBuilding.IsBlockOnlyBuilding(rdt))
                        {
                            bool bFound = false;
                            foreach (CityBuilding bld in block.buildings)
                            {
                                if (bld.buildingType == rdt)
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            if (bFound)
                            {
                                int[] availableArray = new int[]{CityBuildingType.villa, CityBuildingType.apartment,
                                    CityBuildingType.cafe1, CityBuildingType.cafe2, CityBuildingType.cafe3};
                                int rd = UnityEngine.Random.Range(0, availableArray.Length);
                                rdt = availableArray[rd];
                            }
                        }
                        building.buildingType = rdt;
                        building.iii = iii;
                        building.sortingOrder = iSortingOrder;
                        building.cityID = block.cityID;
                        // Read before the Add below, so houseId equals this building's index in
                        // block.buildings.
                        building.houseId = block.buildings.Count;
                        building.blockID = block.blockID;
                        // Names and shop types need game data; without App.Game they stay unset.
                        if (App.Game != null)
                        {
                            int shopType = 0;
                            building.name = App.Game.GDHolder.GetBuildingNameByCategory(block, building.buildingType, out shopType);
                            building.shopType = shopType;
                        }

                        block.buildings.Add(building);

                        sortingOrder++;




                    }
                }
            }

            //纠偏（有了两个以上同样的建筑的时候， 再额外随机生成一个
            Dictionary<int, int> countDIC = new Dictionary<int, int>();
            // Counts every entry in buildings by type, road tiles included, before missing types
            // are filled in.
            foreach (CityBuilding bld in block.buildings)
            {
                if (countDIC.ContainsKey(bld.buildingType))
                {
                    countDIC[bld.buildingType]++;
                }
                else
                {
                    countDIC.Add(bld.buildingType, 1);
                }
            }

            // Each listed type that the block lacks is made by converting one building of a type
            // from RepeatPossibleList that the block holds more than once. Example: type 9 is
            // missing and type 5 appears three times, so the first type-5 building becomes 9 and
            // countDIC[5] drops to 2. If no donor qualifies, the type stays missing.
            var typeList = new int[] { 4, 6, 7, 9, 10, 11, 12 };
            foreach (int typeId in typeList)
            {
                bool bFound = false;
                foreach (CityBuilding bld in block.buildings)
                {
                    if (bld.buildingType == typeId)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound) //的确没有这个类型
                {

                    int iRepeatType = -1;
                    int[] RepeatPossibleList = new int[] { 3, 5, 6, 8, 13, 15 };

                    foreach (int existingType in countDIC.Keys)
                    {
                        int c = countDIC[existingType];
                        bool bIsPossbleToRepeat = false;
                        foreach (int rp in RepeatPossibleList)
                        {
                            if(rp == existingType)
                            {
                                bIsPossbleToRepeat = true;
                                break;
                            }
                        }

                        // Counts drop by one per conversion and a donor needs more than one, so a
                        // donor type never falls below one building; converted types are not added
                        // to countDIC.
                        if (c > 1 & bIsPossbleToRepeat)
                        {
                            // An ingredient shop may only replace a donor building with y above 6;
                            // a donor type with no such building is passed over and the next key
                            // is tried.
                            if (typeId == CityBuildingType.ingredientShop)
                            {
                                bool bFind = false;
                                int bFindx = 0;
                                int bFindy = 0;
                                string bFindName = "xx";
                                for (int bn = 0; bn < block.buildings.Count; bn++)
                                {
                                    if (bIsPossbleToRepeat)
                                    {
                                        CityBuilding bld = block.buildings[bn];
                                        if (bld.buildingType == existingType)
                                        {
                                            if (bld.y > 6)
                                            {
                                                bFind = true;
                                                bFindx = bld.x;
                                                bFindy = bld.y;
                                                bFindName = bld.name;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (!bFind) continue;


                                Logger.LogYellow("找到原料店的适合位置:" + bFindx + ", " + bFindy +"  "+ bFindName);
                                iRepeatType = existingType;
                                break;

                            }


                            iRepeatType = existingType;
                            break;
                        }
                    }

                    if (iRepeatType > -1)
                    {

                        // Converts the first matching building; for an ingredient shop it skips
                        // matches with y of 6 or less, and the search above found at least one
                        // that passes.
                        foreach (CityBuilding bld in block.buildings)
                        {
                            if (bld.buildingType == iRepeatType)
                            {
                                int sShopType = 0;
                                if (typeId == CityBuildingType.ingredientShop)
                                {
                                    if (bld.y <= 6) continue;
                                    bld.buildingType = typeId;
                                    bld.name = App.Game.GDHolder.GetBuildingNameByCategory(block, bld.buildingType, out sShopType);
                                    bld.shopType = sShopType;
                                    countDIC[iRepeatType]--;
                                    break;
                                }


                                bld.buildingType = typeId;
                                bld.name = App.Game.GDHolder.GetBuildingNameByCategory(block, bld.buildingType, out sShopType);
                                bld.shopType = sShopType;
                                countDIC[iRepeatType]--;
                                break;
                            }
                        }

                    }



                }




            }


            //选择一个分配为玩家个人咖啡厅

            foreach (CityBuilding bld in block.buildings)
            {
                // Only the first cafe2 in each block is reserved: block 1's copy is named as the
                // player's shop, others as vacant, and shopType 0 keeps it out of the shop setup
                // below.
                if (bld.buildingType == CityBuildingType.cafe2)
                {

                    if (block.blockID == 1)
                    {
                        bld.name = "我的店铺";
                    }
                    else
                    {
                        bld.name = "空闲";
                    }

                    bld.bIdleForPlayerUse = true;
                    bld.shopType = 0;
                    break;
                }
            }

            //创建咖啡店NPC
            foreach (CityBuilding bld in block.buildings)
            {
                // The reserved building gets neither a PBViewShop entry nor InitShop.
                if (!bld.bIdleForPlayerUse)
                {
                    if (bld.buildingType == CityBuildingType.cafe1 || bld.buildingType == CityBuildingType.cafe2 || bld.buildingType == CityBuildingType.cafe3)
                    {
                        PBViewShop b = new PBViewShop();
                        b.blockID = block.blockID;
                        b.name = bld.name;
                        Logger.Log("新NPC餐厅 " + bld.name + " 街区" + block.blockID);
                        npcCafeList.Add(b);
                    }

                    if (bld.shopType > 0)
                    {
                        // Runs for every non-reserved building with a positive shopType, cafe or
                        // not.
                        App.Game.Market.InitShop(bld);
                    }
                }
            }

        }


        /// <summary>
        /// Must run after InitCharacterRelationship, which fills each block's residentList and sets
        /// every placed character's homeLocation.buildingID to -1.
        /// </summary>
        void AssignResidents()
        {
            foreach (City ct in cityList)
            {
                foreach (CityBlock bl in ct.blockList)
                {
                    InitNPCResident(bl);
                }
            }
        }

        /// <summary>
        /// Gives each resident of the block a home building, then an owner to every public
        /// building. First each eligible building takes unhoused non-player residents in list
        /// order; then anyone still unhoused gets a random building; then owners are drawn at
        /// random from residentList, so residentList must not be empty when the block has such
        /// buildings.
        /// </summary>
        void InitNPCResident(CityBlock block)
        {
            if (block == null) return;

            int n = 0;
            for (int i = 0; i < block.buildings.Count; i++)
            {
                CityBuilding building = block.buildings[i];
                if (building.buildingType > 3 && !building.isRoad && !building.bIdleForPlayerUse)
                {
                    // maxNum is 0 or 1, and the break fires once numOfResident exceeds it: with 0
                    // the building takes one resident (two with a spouse); with 1 it takes two
                    // singles, a couple, or a single then a couple, up to three people.
                    int maxNum = UnityEngine.Random.Range(0, 2);
                    int numOfResident = 0;
                    for (int j = 0; j < block.residentList.Count; j++)
                    {
                        int cid = block.residentList[j];
                        Character c = GetCharacterByID(cid);
                        // buildingID < 0 means not yet housed; a spouse housed with a partner is
                        // skipped when reached later in the list.
                        if (!c.bPlayer && c.homeLocation.buildingID < 0)
                        {
                            c.homeLocation.buildingID = i;
                            numOfResident++;
                            n++;

                            if (c.Spouse != null)
                            {
                                c.Spouse.homeLocation.buildingID = i;
                                numOfResident++;
                                n++;
                            }


                            if (numOfResident > maxNum)
                            {
                                break;
                            }

                        }

                    }
                }
            }



            foreach (int ressid in block.residentList)
            {
                Character c = GetCharacterByID(ressid);
                // With default sizes index 0 in buildings is the first road tile, so 0 never names
                // a home and this test catches just the unhoused -1 values.
                if (c.homeLocation.buildingID <= 0)
                {
                    bool bFind = false;
                    // Retries random indexes until it hits a non-road building above type 3; the
                    // block must hold one such building or this loop never ends.
                    while (!bFind)
                    {
                        int id = UnityEngine.Random.Range(0, block.buildings.Count);
                        CityBuilding building = block.buildings[id];
                        if (!building.isRoad && building.buildingType > 3)
                        {
                            bFind = true;
                            c.homeLocation.buildingID = id;
                        }
                    }

                }
            }


            // n counts only residents housed in the first pass.
            Logger.Log("安排居所的NPC数量" + n + " / " + block.residentList.Count);

            //给公用类型的建筑指派店长（必须在完成居住之后
            for (int j = 0; j < block.buildings.Count; j++)
            {
                CityBuilding b = block.buildings[j];
                if (b.buildingType > 3 && !b.isRoad)
                {
                    // Block 1's reserved building gets no owner; reserved buildings in other
                    // blocks do.
                    if (block.blockID == 1 && b.bIdleForPlayerUse == true)
                    {
                        //玩家
                    }
                    else
                    {
                        // Owners are drawn with repeats allowed, so one resident can own several
                        // buildings and receive an UpdateOccupation call for each.
                        int ir = UnityEngine.Random.Range(0, block.residentList.Count);
                        b.owner = block.residentList[ir];
                        Character c = GetCharacterByID(b.owner);
                        // First argument by building kind: cafe 4, item shop 5, and among service
                        // buildings library 7, police 2, mall 5, hospital 1; other service types
                        // get no call. The second argument is 5 in every case.
                        if (CityBuilding.IsCafe(b.buildingType))
                        {
                            c.UpdateOccupation(4, 5);
                        }
                        else if (CityBuilding.IsItemShop(b.buildingType))
                        {
                            c.UpdateOccupation(5, 5);
                        }
                        else if (CityBuilding.IsServiceBuilding(b.buildingType))
                        {
                            if (b.buildingType == CityBuildingType.library)
                            {
                                c.UpdateOccupation(7, 5);
                            }
                            else if (b.buildingType == CityBuildingType.police)
                            {
                                c.UpdateOccupation(2, 5);
                            }
                            else if (b.buildingType == CityBuildingType.mall)
                            {
                                c.UpdateOccupation(5, 5);
                            }
                            else if (b.buildingType == CityBuildingType.hospital)
                            {
                                c.UpdateOccupation(1, 5);
                            }

                        }

                    }


                }
            }

        }

        /// <summary>
        /// For each city draws a head count from Range(average - 5, average + 5), i.e. 195 to 204
        /// for 200, creates one fewer ordinary characters than that, then adds the three special
        /// NPCs. Example: 195 gives 194 ordinary plus 3, 197 in all.
        /// </summary>
        void CreateCharacters()
        {
            foreach (City ct in cityList)
            {
                int cityPeopleNum = UnityEngine.Random.Range(averageCityPopulation - 5, averageCityPopulation + 5);
                Character c = null;



                for (int i = 1; i < cityPeopleNum; i++)
                {
                    c = CreateOneCharacter(ct);
                    characterList.Add(c);
                }

                // User data stores the special NPCs' IDs; with more than one city each city
                // overwrites them, leaving the last city's.
                DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

                c = CreateSpecialNPC(ct, GameConfig.childhoodFriendPeopleType);
                userDS.viewUser.childhoodFriendId = c.characterID;
                characterList.Add(c);

                c = CreateSpecialNPC(ct, GameConfig.foodAssoPeopleType);
                userDS.viewUser.foodAssoStuffId = c.characterID;
                characterList.Add(c);

                c = CreateSpecialNPC(ct, GameConfig.tigerMachineBossType);
                userDS.viewUser.tigerMachineBossId = c.characterID;
                characterList.Add(c);
            }
        }

        /// <summary>
        /// Builds a character from a PeopleConfig: gender, body parameters and age come from the
        /// config, and specialRelationship keeps the people ID so GetCharacterBySpecialRelation can
        /// find it. The childhood friend gets fixed career 4 level 2, no marriage or lovers, and
        /// skill 80013. Like ordinary characters it gets blockID -1, so InitCharacterRelationship
        /// places it.
        /// </summary>
        Character CreateSpecialNPC(City city, int peopleId)
        {
            Character c = new Character();



            if (App.Game != null)
            {
                PeopleConfig peopleConfig = App.Game.GDHolder.GetPeopleConfig(peopleId);
                c.Create(peopleConfig.gender);
                // InitBodyParam fills bodyParam on the config, which is then read into the
                // character.
                peopleConfig.InitBodyParam();
                c.bodyParam = peopleConfig.bodyParam;

                c.specialRelationship = peopleId;
                c.bornAge = peopleConfig.age;
                c.currentAge = peopleConfig.age;
            }

            if (peopleId == GameConfig.childhoodFriendPeopleType)
            {
                c.occupation_category = 4;
                c.occupation_level = 2;


                CareerConfig careerConfig = App.Game.GDHolder.GetCareerConfig(4, 2);

                c.occupation_category_name = careerConfig.c_name;
                c.occupation_level_name = careerConfig.l_name;

                c.married = false;
                c.lovers.Clear();
                c.lovelorn.Clear();
                if (c.Spouse != null)
                {
                    c.spouse = 0;
                    c.spouse = 0;
                }

                c.skills.Add(80013);
            }

            if (city != null)
            {
                c.cityID = city.cityID;
                c.blockID = -1;
            }
            return c;
        }

        /// <summary>
        /// Creates a random character whose gender Create(-1) picks. Body parts follow that gender,
        /// with gender 0 treated as male, unless bRandomGender is false; then bMale picks the body
        /// parts while c.gender keeps what Create chose. blockID -1 marks the character as not yet
        /// placed.
        /// </summary>
        public Character CreateOneCharacter(City city, bool bRandomGender = true, bool bMale = false)
        {
            Character c = new Character();
            c.Create(-1);



            if (App.Game != null)
            {
                int rg = 0;
                if (c.gender == 0)
                {
                    rg = 1;
                }
                else
                {
                    rg = 0;
                }
                bool bMaleChara = rg == 1 ? true : false;
                if (!bRandomGender)
                {
                    bMaleChara = bMale;
                }

                rolePartsNew.BodyPartParam bodyPartid;
                // Reads the body-part data through App.Game.World rather than through this object.
                App.Game.World.bodyPartsDB.GetRandomBodyParam(out bodyPartid, bMaleChara);
                c.bodyParam = bodyPartid;
            }



            if (city != null)
            {
                c.cityID = city.cityID;
                c.blockID = -1;
            }
            return c;
        }

        /// <summary>
        /// Puts the player's home and current location at the reserved building of a block in city
        /// 0. Only block 1 qualifies because the test also requires blockID 1; for any other
        /// argument nothing changes. The block must exist in city 0, or the lookup fails on null.
        /// </summary>
        public void SetPlayerCharacterInitialBlock(int blockID = 1)
        {
            if (App.Game != null)
            {
                var block = GetCityByID(0).GetBlockByID(blockID);

                DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

                for (int i = 0; i < block.buildings.Count; i++)
                {
                    CityBuilding b = block.buildings[i];
                    if (block.blockID == 1 && b.bIdleForPlayerUse)
                    {
                        userDS.viewUser.myCharacter.homeLocation.blockID = blockID;
                        userDS.viewUser.myCharacter.homeLocation.buildingID = i;
                        userDS.viewUser.myCharacter.currentLocation.blockID = block.blockID;
                        userDS.viewUser.myCharacter.currentLocation.buildingID = i;
                    }
                }
            }


        }



        /// <summary>
        /// Runs five stages in order over characterList: marriages, parents and children, siblings,
        /// home blocks and lovers. Later stages build on earlier ones: siblings are found through
        /// father IDs set in stage 2, and stage 4 moves spouses and children into the block of
        /// whoever places them first.
        /// </summary>
        void InitCharacterRelationship()
        {
            //1 婚姻
            Logger.LogRed("处理婚姻关系");
            int i = 0;
            int j = 0;
            for (i = 0; i < characterList.Count; i++)
            {
                Character c = characterList[i];
                // Only characters already flagged married but lacking a spouse look for one; a
                // character that finds no match keeps married true with no spouse.
                if (c.married && c.Spouse == null)
                {
                    for (j = 0; j < characterList.Count; j++)
                    {
                        Character spouse = characterList[j];

                        int ageDif = Mathf.Abs(c.currentAge - spouse.currentAge);
                        int ageLimit = 10;
                        // The limit is redrawn for every candidate: 10 years normally, 20 on a
                        // Dice(20) roll.
                        if (Dice(20)) ageLimit = 20;

                        // The candidate must be another unpaired character over 22, of the other
                        // gender and within the age limit; the searching character's own age is
                        // not checked.
                        if (c != spouse && spouse.currentAge > 22 && ageDif < ageLimit && c.gender != spouse.gender && spouse.Spouse == null)
                        {
                            if (Dice(50))
                            {
                                c.spouse = spouse.characterID;
                                spouse.spouse = c.characterID;
                                c.married = true;
                                spouse.married = true;
                                c.CreateRelationshipWith(spouse, RelationValueForType.valueForMarrage, RelationType.marrage);
                                break;
                            }
                        }
                    }
                }
            }

            //2 父母
            Logger.LogRed("处理父母子女关系");
            i = 0;
            for (i = 0; i < characterList.Count; i++)
            {
                Character c = characterList[i];
                // Parents must be married, over 30 and childless so far; a new child is added to
                // the spouse's list too, so the spouse then fails Count == 0 and picks no children
                // of their own.
                if (c.married && c.currentAge > 30)
                {
                    if (c.children.Count == 0)
                    {
                        j = 0;
                        for (j = 0; j < characterList.Count; j++)
                        {
                            Character child = characterList[j];
                            if (child.Father == null && child.Mother == null)
                            {
                                // The parent must be more than 15 years older than the child, the
                                // child may be neither the parent nor the spouse, and each parent
                                // takes at most two children.
                                if ((c != child) && (child != c.Spouse) && (c.currentAge > (child.currentAge + 15)) && c.children.Count < 2 && !child.children.Contains(c.characterID))
                                {
                                    if (Dice(50))
                                    {
                                        c.children.Add(child.characterID);
                                        if (c.Spouse != null)
                                        {

                                            c.Spouse.children.Add(child.characterID);
                                        }

                                        // Gender 0 is the father; the other parent's ID is taken
                                        // from c.spouse.
                                        if (c.gender == 0)
                                        {
                                            child.father = c.characterID;
                                            child.mother = c.spouse;
                                        }
                                        else
                                        {
                                            child.mother = c.characterID;
                                            child.father = c.spouse;
                                        }

                                        // Only the choosing parent gets a relation record with the
                                        // child.
                                        c.CreateRelationshipWith(child, RelationValueForType.valueForFriend, RelationType.relative);

                                        // 90 percent of children take the father's surname, and
                                        // the rest take the mother's; with no spouse found, the
                                        // child takes the parent's.
                                        bool bSameSurname = Dice(90);
                                        if (c.gender == 0)
                                        {
                                            child.surName = bSameSurname || c.Spouse == null ? c.surName : c.Spouse.surName;
                                        }
                                        else
                                        {
                                            child.surName = bSameSurname && c.Spouse != null ? c.Spouse.surName : c.surName;
                                        }
                                    }


                                }
                            }
                        }
                    }





                }
            }

            //3 sibling
            Logger.LogRed("处理兄弟姐妹关系");
            i = 0;
            for (i = 0; i < characterList.Count; i++)
            {
                Character c = characterList[i];
                // A character already linked during a sibling's turn has a non-empty list and is
                // skipped, so a pair is not added twice.
                if (c.siblings.Count == 0)
                {
                    if (c.Father != null)
                    {
                        j = 0;
                        for (j = 0; j < characterList.Count; j++)
                        {
                            Character sibling = characterList[j];
                            // Siblings share a father ID; mothers are not compared.
                            if ((c != sibling) && c.father == sibling.father)
                            {
                                c.siblings.Add(sibling.characterID);
                                sibling.siblings.Add(c.characterID);
                                c.CreateRelationshipWith(sibling, RelationValueForType.valueForFriend, RelationType.relative);
                            }
                        }
                    }
                }
            }

            //4 处理居住
            i = 0;
            for (i = 0; i < characterList.Count; i++)
            {
                Character c = characterList[i];
                // Every character made by CreateCharacters starts at -1, so this picks the ones
                // not yet placed.
                if (c.blockID < 0)
                {
                    // Indexing cityList by cityID relies on IDs matching list positions, which
                    // CreateCity ensures.
                    City city = cityList[c.cityID];
                    // Range's max is exclusive, so the + 1 lets the last block ID (citySize) be
                    // chosen.
                    int blockid = Random.Range(1, city.blockList.Count + 1);
                    CityBlock block = city.GetBlockByID(blockid);

                    SetCharacterCityBlock(c, city, block);
                    // SetCharacterCityBlock ignores a null or already-placed character, so a
                    // married character without a spouse, or a spouse placed earlier, is left as
                    // is.
                    if (c.married)
                    {
                        SetCharacterCityBlock(c.Spouse, city, block);
                    }

                    j = 0;
                    for (j = 0; j < c.children.Count; j++)
                    {
                        Character child = GetCharacterByID(c.children[j]);
                        SetCharacterCityBlock(child, city, block);
                    }

                }
            }


            Logger.LogRed("处理情人关系");

            //5 情人
            int loverNum = 0;
            i = 0;
            for (i = 0; i < characterList.Count; i++)
            {
                Character c = characterList[i];
                // Each candidate passes a Dice(5) roll, then the age, gender and family checks,
                // then a second Dice(5) roll, so one candidate links with chance 4/100 × 4/100 =
                // 16 in 10,000. Marriage status is not checked.
                if (c.lovers.Count == 0)
                {
                    j = 0;
                    for (j = 0; j < characterList.Count; j++)
                    {
                        if (Dice(5))
                        {
                            Character lover = characterList[j];


                            int ageDif = Mathf.Abs(c.currentAge - lover.currentAge);
                            int ageLimit = 10;
                            if (Dice(20)) ageLimit = 20;

                            if (c != lover && c.gender != lover.gender && ageDif < ageLimit)
                            {
                                if (!c.siblings.Contains(lover.characterID) && !c.children.Contains(lover.characterID))
                                {
                                    // After the first lover is added, the next qualifying
                                    // candidate ends the scan, so a character gains at most one
                                    // lover from its own scan, though other characters' scans can
                                    // add more.
                                    if (c.lovers.Count > 0)
                                    {
                                        break;
                                    }

                                    if (Dice(5))
                                    {
                                        if (c.lovers.Count == 0)
                                        {
                                            // Counts only characters who found a lover in their
                                            // own scan; the partner is not counted.
                                            loverNum++;
                                        }
                                        c.lovers.Add(lover.characterID);
                                        lover.lovers.Add(c.characterID);
                                        c.CreateRelationshipWith(lover, RelationValueForType.valueForLover, RelationType.lover);
                                    }
                                }

                            }

                        }


                    }
                }
            }

            Logger.LogRed("共有" + loverNum + " 人有情人");
        }

        /// <summary>
        /// Places an unplaced character (blockID &lt; 0) in the block, records it as birth and home
        /// block, leaves the home building at -1 for InitNPCResident and adds the ID to
        /// residentList. Null or placed characters are ignored, so each ID enters a residentList at
        /// most once.
        /// </summary>
        void SetCharacterCityBlock(Character c, City city, CityBlock block)
        {

            if (c != null && c.blockID < 0)
            {
                c.blockID = block.blockID;
                c.birthCity = c.cityID;
                c.birthBlock = c.blockID;
                c.homeLocation.cityID = city.cityID;
                c.homeLocation.blockID = c.blockID;
                c.homeLocation.buildingID = -1;
                c.currentLocation.cityID = city.cityID;
                c.currentLocation.blockID = c.blockID;
                block.residentList.Add(c.characterID);
            }
        }




        void Initialize()
        {
            InitInteractCmd();
        }

        /// <summary>
        /// Starts a fresh effect whose available ingredients are those with season 0 and kind 1, 2
        /// or 3; without App.Game the list stays empty.
        /// </summary>
        void InitWorldEffect()
        {
            currentWorldEffect = new WorldEffect();

            if (App.Game != null)
            {
                foreach (IngredientConfig ingredientConfig in App.Game.GDHolder.GetAllIngredientConfDic().Values)
                {
                    if (ingredientConfig.season == 0)
                    {
                        if (ingredientConfig.kind == 1 || ingredientConfig.kind == 2 || ingredientConfig.kind == 3)
                        {
                            currentWorldEffect.availableIngredients.Add(ingredientConfig.id);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Finds a relation whichever order the two characters come in, returning null if none
        /// exists; linear in charRelations.
        /// </summary>
        public Relation GetRelationOf2Char(Character c1, Character c2)
        {
            Relation kp = null;

            foreach (Relation rp in this.charRelations)
            {
                if ((rp.c1ID == c1.characterID && rp.c2ID == c2.characterID) ||
                   (rp.c1ID == c2.characterID && rp.c2ID == c1.characterID))
                {
                    kp = rp;
                    break;
                }
            }
            return kp;
        }

        /// <summary>
        /// Adds delta to the pair's relationship value, clamped to Character.min_relation and
        /// max_relation, creating the relation first if missing. Only a stranger relation changes
        /// type here: crossing above the acquaintance value makes an acquaintance, crossing below
        /// the dislike value marks dislike. Returns true when either happens.
        /// </summary>
        public bool ChangeRelationValueOf2Char(Character c1, Character c2, int delta)
        {
            bool bTriggerNewRelation = false;
            Relation rln = this.GetRelationOf2Char(c1, c2);
            if (rln == null)
            {
                c1.CreateRelationshipWith(c2);
                // Looked up again after creation, relying on CreateRelationshipWith having added a
                // relation that GetRelationOf2Char can find.
                rln = this.GetRelationOf2Char(c1, c2);
            }

            int newVal = rln.relationship + delta;
            if (newVal < Character.min_relation)
            {
                newVal = Character.min_relation;
            }
            if (newVal > Character.max_relation)
            {
                newVal = Character.max_relation;
            }

            //按照这个下坡之后不会回升的说法，需要变更关系类型时主要考虑下坡的逻辑

            if (rln.relationType == RelationType.stranger && rln.relationship < RelationValueForType.valueForAcquaintance && newVal > RelationValueForType.valueForAcquaintance)
            {
                // Both tests compare the stored old value with the clamped new value and are
                // strict, so landing exactly on a threshold does not trigger; the change must
                // cross it within this one call.
                c1.AddAcquaintance(c2, rln);
                bTriggerNewRelation = true;

            }
            else if (rln.relationType == RelationType.stranger && rln.relationship > RelationValueForType.valueForDislike && newVal < RelationValueForType.valueForDislike)
            {
                // Unlike the acquaintance case, the type is set directly here.
                rln.relationType = RelationType.dislike;
                bTriggerNewRelation = true;
            }
            // Stored only after the checks, which need the old value.
            rln.relationship = newVal;

            if (bTriggerNewRelation)
            {
                Logger.Log("关系类型变化为" + UIUtil.GetRelationTypeString(rln.relationType));
            }

            return bTriggerNewRelation;

        }

        /// <summary>
        /// Runs the daily refresh: events first, then character moves, dates and meetings, then on
        /// a new month each NPC's per-month gift counters are zeroed, and finally user data is told
        /// the world updated.
        /// </summary>
        void UpdateWorld(bool bNewMonth = false)
        {
            //这个过程中不要抛出格子获得，确保玩家体力在昨天的正确范围之内

            //更新世界事件，比如是否有流感等
            UpdateWorldEvent();

            //更新每个人物的状态，尤其是位置，朋友关系， 聊天等等
            //这个过程也有可能涉及到世界事件
            UpdateCharacters();

            //这个过程也可能涉及到世界事件
            if (bNewMonth)
            {
                //每个月开始的时候重置每个NPC与玩家赠礼的可用状态
                foreach (Character c in characterList)
                {
                    for (int i = 0; i < c.giftGotByPlayerThisMonth.Length; i++)
                    {
                        c.giftGotByPlayerThisMonth[i] = 0;
                    }
                }
            }

            if (App.Game != null)
            {
                DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
                userDS.OnUpdateWorld();
            }

        }

        /// <summary>
        /// Runs only with App.Game present and the user's world-event switch on. All configs are
        /// tested before the list is cleared, then the matches are executed, and execution re-adds
        /// those meant to be shown.
        /// </summary>
        void UpdateWorldEvent()
        {
            if (App.Game == null) return;
            DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            if (!userDS.viewUser.bWorldEvent) return;


            List<WorldEventConfig> triggeredEvtList = new List<WorldEventConfig>();
            foreach (WorldEventConfig wc in App.Game.GDHolder.WorldEventConfDic.Values)
            {
                if (CheckIfEventCanBeTriggered(wc))
                {
                    triggeredEvtList.Add(wc);
                }
            }

            //clear
            currentWorldEvents.Clear();

            //trigger
            foreach (WorldEventConfig wc in triggeredEvtList)
            {
                ExecuteWorldEvent(wc);
            }

            //随机生成寒暄
            int randomPopupChatNum = 0;
            // Adds up to three greeting popups per update: friends first, each on a Dice(30) roll,
            // then acquaintances on Dice(5). Each uses effect type 11 with the speaker's ID in
            // effectParam2 and goes straight into currentWorldEvents without ExecuteWorldEvent.
            foreach (int fid in userDS.viewUser.myCharacter.friends)
            {
                Character f = GetCharacterByID(fid);
                if (Dice(30) && randomPopupChatNum < 3)
                {
                    var evt = new WorldEventConfig();
                    evt.effectType = 11;
                    evt.effectParam1 = 3002;
                    evt.effectParam2 = fid;
                    currentWorldEvents.Add(evt);
                    randomPopupChatNum++;
                }
            }
            foreach (int aid in userDS.viewUser.myCharacter.acquaintances)
            {
                Character a = GetCharacterByID(aid);
                if (Dice(5) && randomPopupChatNum < 3)
                {
                    var evt = new WorldEventConfig();
                    evt.effectType = 11;
                    evt.effectParam1 = 3002;
                    evt.effectParam2 = aid;
                    currentWorldEvents.Add(evt);
                    randomPopupChatNum++;
                }
            }
        }

        /// <summary>
        /// Condition codes: 0 a chance roll of param1; 1 a fixed month and day (param1, param2)
        /// every year; 2 month param1 plus a param2 chance roll; 3 day param1 of every month; 4 the
        /// exact year, month and day. Any other code never triggers. The dates compared are those
        /// current when UpdateWorld runs.
        /// </summary>
        bool CheckIfEventCanBeTriggered(WorldEventConfig evt)
        {
            bool bCanBeTriggered = false;

            switch (evt.triggerCondition)
            {
                case 0:
                    if (Dice(evt.triggerConditionParam1))
                    {
                        bCanBeTriggered = true;
                    }
                    break;

                case 1:
                    if (month == evt.triggerConditionParam1 && day == evt.triggerConditionParam2)
                    {
                        bCanBeTriggered = true;
                    }
                    break;
                case 2:
                    if (month == evt.triggerConditionParam1 && Dice(evt.triggerConditionParam2))
                    {
                        bCanBeTriggered = true;
                    }
                    break;
                case 3:
                    if (day == evt.triggerConditionParam1)
                    {
                        bCanBeTriggered = true;
                    }
                    break;
                case 4:
                    if (year == evt.triggerConditionParam1 && month == evt.triggerConditionParam2 && day == evt.triggerConditionParam3)
                    {
                        bCanBeTriggered = true;
                    }
                    break;
            }

            return bCanBeTriggered;
        }

        /// <summary>
        /// 所有需要在day change时进行的效果处理 有显示需求的， 然后添加到world event 数组中
        /// </summary>
        /// <param name="evt"></param>
        /// <returns></returns>
        bool ExecuteWorldEvent(WorldEventConfig evt)
        {
            bool bSuccess = false;
            DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;


            // Effect types: 3 activates guide 52005 and shows nothing; 4 changes the available
            // ingredients; 5 changes the popular ingredients; 9 re-rates cafe stars; 11 and 13
            // only display; 12 and 14 add or remove challenge level param1, shown only when param2
            // is above 0 and the level set actually changed; 16 sets the take-out chance without
            // display. Other types do nothing.
            switch (evt.effectType)
            {

                case 3:
                    if (App.Game != null)
                    {
                        App.Game.NewbieGuideMgr.ActiveGuides(52005);
                    }
                    break;
                case 4:
                    if (App.Game != null)
                    {
                        currentWorldEvents.Add(evt);
                        // param1 1 adds the ingredient in param2; any other value removes it.
                        if (evt.effectParam1 == 1)
                        {
                            Logger.Log("触发事件： 增加可用原料");
                            currentWorldEffect.availableIngredients.Add(evt.effectParam2);

                        }
                        else
                        {
                            Logger.Log("触发事件： 去除可用原料");
                            currentWorldEffect.availableIngredients.Remove(evt.effectParam2);
                        }
                    }

                    break;
                case 5:
                    currentWorldEvents.Add(evt);
                    if (evt.effectParam1 == 1)
                    {
                        currentWorldEffect.popularIngredients.Add(evt.effectParam2);
                        Logger.Log("触发事件： 增加原料偏好");
                    }
                    else
                    {
                        currentWorldEffect.popularIngredients.Remove(evt.effectParam2);
                        Logger.Log("触发事件： 去除原料偏好");
                    }
                    break;

                
                case 9:
                    currentWorldEvents.Add(evt);
                    userDS.UpdateCafeStarsPerMonth();
                    Logger.Log("触发事件： 星级评定");
                    break;

                case 11:
                    currentWorldEvents.Add(evt);
                    Logger.Log("触发事件： 展示对话");
                    break;

                case 12:
                    if (!currentWorldEffect.challengeLevels.Contains(evt.effectParam1))
                    {
                        currentWorldEffect.challengeLevels.Add(evt.effectParam1);
                        if (evt.effectParam2 > 0)
                        {
                            currentWorldEvents.Add(evt);
                        }

                    }
                    break;
                case 14:
                    if (currentWorldEffect.challengeLevels.Contains(evt.effectParam1))
                    {
                        currentWorldEffect.challengeLevels.Remove(evt.effectParam1);
                        if (evt.effectParam2 > 0)
                        {
                            currentWorldEvents.Add(evt);
                        }
                    }
                    break;
                case 13:
                    currentWorldEvents.Add(evt);
                    Logger.Log("触发事件： 天气");
                    break;
                case 16:
                    currentWorldEffect.customerIsTakeOutOrderPossibility = evt.effectParam1;
                    break;
            }
            return bSuccess;
        }

        //角色刷新 关系刷新


        void UpdateCharacters()
        {
            // Three phases: every NPC resets its daily flags and moves to a random non-road
            // building in its home block; dates set for yesterday are resolved by comparing
            // locations; then NPCs sharing a building pair up to meet or chat. The moves must come
            // first, since date success depends on the new locations.
            Logger.Log("更新人物关系");
            //一、无脑全部方法

            foreach (Character c in this.characterList)
            {
                if (!c.bPlayer)
                {
                    c.bAlreadyChatWithPlayer = false;
                    c.bAlreadyGotGiftWithPlayer = false;
                    c.bAlreadyDateWithPlayer = false;
                    c.currentCmd = null;
                    c.currentCmdObjective = null;

                    int cid = c.homeLocation.cityID;
                    int bid = c.homeLocation.blockID;
                    // The home city and block must exist, and the block must hold a non-road
                    // building, or the loop below never ends.
                    CityBlock block = this.GetCityByID(cid).GetBlockByID(bid);

                    bool bFound = false;

                    while (!bFound)
                    {
                        int bn = Random.Range(0, block.buildings.Count);
                        CityBuilding bb = block.buildings[bn];
                        if (!bb.isRoad)
                        {
                            bFound = true;
                            c.currentLocation.blockID = bid;
                            c.currentLocation.buildingID = bn;
                        }
                    }

                    // A character waiting on a date goes to the dating building on a Dice(80)
                    // roll; the block stays the home block.
                    if (c.bWaitForDatingCompleted && World.Dice(80))
                    {
                        c.currentLocation.blockID = bid;
                        c.currentLocation.buildingID = c.bDatingBuildingId;
                    }

                    if (World.Dice(30))
                    {
                        c.UseSkillToCreateItem();
                    }
                    
                }
            }


            foreach (Character c in this.characterList)
            {
                // Checks all characters, the player included; IsDateYestoday compares with
                // lastDate, which TimeElipse sets just before it calls UpdateWorld.
                if (c.bWaitForDatingCompleted && this.IsDateYestoday(c.datingYear, c.datingMonth, c.datingDay))
                {
                    bool bDateSuccess = false;
                    Character datingCharacter = this.GetCharacterByID(c.datingCharacterId);
                    if (c.currentLocation.blockID == datingCharacter.currentLocation.blockID
                        && c.currentLocation.buildingID == datingCharacter.currentLocation.buildingID)
                    {
                        bDateSuccess = true;
                    }
                    // For the player the result passed is false whatever the locations.
                    if (c.bPlayer)
                    {
                        c.HandleDatingResult(false, datingCharacter);
                    }
                    else
                    {
                        c.HandleDatingResult(bDateSuccess, datingCharacter);
                    }

                }



            }



            //二、寻找位置相同的人物 发起chat
            Dictionary<int, List<Character>> locationGroup = new Dictionary<int, List<Character>>();
            foreach (Character c in this.characterList)
            {
                if (!c.bPlayer)
                {
                    // Packs city, block and building into one grouping key. City 0, block 2,
                    // building 15 gives 2015. Keys only stay distinct while the building index is
                    // below 1000 and the block ID is below 100.
                    int loc = c.cityID * 100000 + c.currentLocation.blockID * 1000 + c.currentLocation.buildingID;
                    if (!locationGroup.ContainsKey(loc))
                    {
                        List<Character> charInLoc = new List<Character>();
                        charInLoc.Add(c);
                        locationGroup.Add(loc, charInLoc);
                    }
                    else
                    {
                        locationGroup[loc].Add(c);
                    }
                }
            }

            foreach (List<Character> char1Loc in locationGroup.Values)
            {
                // A character alone at its location has no one to meet.
                if (char1Loc.Count == 1) continue;

                foreach (Character c in char1Loc)
                {
                    Character c2 = null;
                    // Keeps drawing until it picks someone else: a known character is taken at
                    // once, a stranger only on a Dice(30) roll. Each miss costs another loop turn,
                    // so groups of strangers take longer, but with two or more members the loop
                    // ends with probability 1.
                    while (c2 == null)
                    {
                        int c2Num = UnityEngine.Random.Range(0, char1Loc.Count);
                        if (char1Loc[c2Num] != c)
                        {
                            if (GetRelationOf2Char(c, char1Loc[c2Num]) == null)
                            {
                                if (Dice(30))
                                {
                                    c2 = char1Loc[c2Num];
                                }
                            }
                            else
                            {
                                c2 = char1Loc[c2Num];
                            }
                        }
                    }

                    // Strangers first form a relation and known pairs chat; each character starts
                    // one exchange per day but may be chosen as partner by several.
                    int n1 = GetRelationOf2Char(c, c2) == null ? 0 : 1;

                    if (n1 == 0)
                    {
                        c.CreateRelationshipWith(c2);
                    }
                    else
                    {
                        c.ChatWithOther(c2);
                    }
                }
            }

        }


        //时间流逝是世界状况变化前奏
        public void TimeElipse()
        {
            // Saves the current date as yesterday before anything changes and clears the
            // month-report flag. Each call adds one time step; once time reaches timeInOneDay the
            // day advances, weather is rerolled and UpdateWorld runs.
            this.lastDate_day = this.day;
            this.lastDate_month = this.month;
            this.lastDate_year = this.year;
            this.bMonthReportPlayed = false;

            this.time++;
            // ResetDate sets time to 1, so with timeInOneDay 1 the first call already advances the
            // day.
            if (time >= this.timeInOneDay)
            {
	            this.time = 0;
	            this.day++;
	
	            // Weather becomes 1 to 3 on a Dice(50) roll, otherwise 0.
	            if (Dice(50))
	            {
	                this.currentWeatherType = UnityEngine.Random.Range(1, 4);
	            }
	            else
	            {
	                this.currentWeatherType = 0;
	            }
	
	            bool bNewMonth = false;
	            // Month length comes from GameConfig.maxSteminaPerMonth, while NextDay,
	            // NextDayMonth, NextDayYear and GetNextDateTimeString assume 30 days, so they
	            // agree only when that value is 30.
	            if (this.day > GameConfig.maxSteminaPerMonth)
	            {
	                bNewMonth = true;
	                day = 1;
	            }
	
	            // The day is already reset to 1 here, but the month and year move on only after
	            // the daily update has run (the first day of a month also runs the monthly part).
	            UpdateWorld(bNewMonth);
	
	            // Example with 30-day months: year 1, month 12, day 30 becomes day 1, runs the
	            // monthly update, then becomes month 1 of year 2.
	            if (bNewMonth)
	            {
	                month++;
	                if (month > 12)
	                {
	                    month = 1;
	                    year++;
	                }
	
	            }
			}

        }

        /// <summary>
        /// Jumps straight to day 1 of the next month and runs the monthly update; unlike TimeElipse
        /// it leaves weather, time and bMonthReportPlayed unchanged.
        /// </summary>
        public void MonthElipse()
        {
            // The month that ends is the last date, which the month report shows.
            this.lastDate_day = this.day;
            this.lastDate_month = this.month;
            this.lastDate_year = this.year;
            this.day = 1;
            this.month++;
            if (this.month > 12)
            {
                this.month = 1;
                this.year++;
            }

            OnStartNewMonth();
        }


        /// <summary>
        /// Runs the daily update without moving the date.
        /// </summary>
        public void OnStartNewDay()
        {
            UpdateWorld();

        }

        /// <summary>
        /// Runs the update with the monthly gift reset, without moving the date.
        /// </summary>
        public void OnStartNewMonth()
        {
            //该刷的刷 该补的补
            UpdateWorld(true);


        }



        /// <summary>
        /// Linear search returning null for an unknown ID.
        /// </summary>
        public City GetCityByID(int id)
        {
            City bc = null;
            foreach (City c in this.cityList)
            {
                if (c.cityID == id)
                {
                    bc = c;
                    break;
                }
            }
            return bc;
        }

        /// <summary>
        /// Chains lookups without null checks, so an unknown city or block fails with a
        /// NullReferenceException.
        /// </summary>
        public CityBuilding GetBuilding(int city, int block, int building)
        {
            return this.GetCityByID(city).GetBlockByID(block).GetBuilding(building);
        }

        /// <summary>
        /// Returns the first character whose specialRelationship equals sr, or null.
        /// </summary>
        public Character GetCharacterBySpecialRelation(int sr)
        {
            Character cc = null;
            foreach (Character c in this.characterList)
            {
                if (c.specialRelationship == sr)
                {
                    cc = c;
                    break;
                }
            }
            return cc;
        }
        /// <summary>
        /// Linear search of characterList returning null for an unknown ID.
        /// </summary>
        public Character GetCharacterByID(int id)
        {
            Character cc = null;
            foreach (Character c in this.characterList)
            {
                if (c.characterID == id)
                {
                    cc = c;
                    break;
                }
            }
            return cc;
        }

        public int Time
        {
            get
            {
                return this.time;
            }
        }

        public int Day
        {
            get { return day; }
        }


        /// <summary>
        /// Assumes 30-day months: day 30 wraps to 1.
        /// </summary>
        public int NextDay
        {
            get
            {
                int nd = day + 1;
                if (nd > 30)
                {
                    nd = 1;
                }
                return nd;
            }
        }

        /// <summary>
        /// Example: month 12, day 30 gives 1; any earlier day keeps the current month.
        /// </summary>
        public int NextDayMonth
        {
            get
            {
                int nm = month;
                int nd = day + 1;
                if (nd > 30)
                {
                    nm = month + 1;
                    if (nm > 12)
                    {
                        nm = 1;
                    }
                }

                return nm;
            }
        }

        /// <summary>
        /// The year rolls only when both day and month wrap: year 3, month 12, day 30 gives 4.
        /// </summary>
        public int NextDayYear
        {
            get
            {
                int ny = year;
                int nm = month;
                int nd = day + 1;
                if (nd > 30)
                {
                    if (nm + 1 > 12)
                    {
                        ny = year + 1;
                    }
                }
                return ny;
            }
        }



        public int Month
        {
            get
            {
                return this.month;
            }
        }

        public int Year
        {
            get
            {
                return this.year;
            }
        }

        public Market MarketPlace
        {
            get { return this.market; }
        }


        /// <summary>
        /// The break leaves only the innermost loop; later blocks are still scanned, but the result
        /// stays true.
        /// </summary>
        public bool IsBuildingNameOccupied(string fullName)
        {
            bool bOc = false;
            foreach (City ct in this.cityList)
            {
                foreach (CityBlock bl in ct.blockList)
                {
                    foreach (CityBuilding b in bl.buildings)
                    {
                        if (b.name == fullName)
                        {
                            bOc = true;
                            break;
                        }
                    }
                }
            }
            return bOc;

        }

        /// <summary>
        /// Compares against each character's GetFullName.
        /// </summary>
        public bool IsNameOccupied(string fullName)
        {
            bool bOc = false;
            foreach (Character c in this.characterList)
            {
                if (c.GetFullName() == fullName)
                {
                    bOc = true;
                    break;
                }
            }
            return bOc;

        }


        /// <summary>
        /// Returns null for 2, 3 and any ID outside 1 to 12, which have no command.
        /// </summary>
        public InteractCmd GetInteractCmd(int id)
        {
            InteractCmd c = null;
            foreach (InteractCmd cmd in this.allInteractCmdList)
            {
                if (cmd.cmdID == id)
                {
                    c = cmd;
                    break;
                }
            }
            return c;
        }

        public string GetDateTimeString()
        {
            return "第" + year + "年 " + month + "月" + day + "日";
        }

        public string GetLastDateTimeString()
        {
            return "第" + lastDate_year + "年" + lastDate_month + "月" + lastDate_day + "日";
        }

        /// <summary>
        /// Same 30-day rule as NextDay: year 1, month 12, day 30 formats as year 2, month 1, day 1.
        /// </summary>
        public string GetNextDateTimeString()
        {
            int nm = month;
            int ny = year;
            int nd = day + 1;
            bool bNewMonth = false;
            if (nd > 30)
            {
                bNewMonth = true;
                nd = 1;
            }

            if (bNewMonth)
            {
                nm = month + 1;
                if (nm > 12)
                {
                    nm = 1;
                    ny = year + 1;
                }
            }

            return "第" + ny + "年 " + nm + "月" + nd + "日";
        }



        /// <summary>
        /// Months 1-3 give 1, 4-6 give 2, 7-9 give 3, 10-12 give 4.
        /// </summary>
        public int GetCurrentSeason()
        {
            int s = 1;
            if (month < 4)
            {
                s = 1;
            }
            else if (month < 7)
            {
                s = 2;
            }
            else if (month < 10)
            {
                s = 3;
            }
            else
            {
                s = 4;
            }

            return s;
        }



        /// <summary>
        /// True only for the exact date saved as lastDate.
        /// </summary>
        public bool IsDateYestoday(int y, int m, int d)
        {
            bool bResult = false;
            if (y == lastDate_year && m == lastDate_month && d == lastDate_day)
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Next ID is the list size plus one: an empty list gives 1, 200 characters give 201. IDs
        /// stay distinct only while characters are appended and never removed, and after ClearWorld
        /// numbering restarts at 1.
        /// </summary>
        public int GenCharacterID()
        {
            return characterList.Count + 1;
        }

        public List<Character> CharacterList
        {
            get { return characterList; }
        }

        /// <summary>
        /// Returns true when a roll from 0 to 99 exceeds 100 - p, so it succeeds on p - 1 of 100
        /// values: Dice(50) is true for rolls 51 to 99, 49 chances in 100, and Dice(100) for 1 to
        /// 99. p above 100 counts as 100, and p of 1 or less never succeeds.
        /// </summary>
        public static bool Dice(int p = 50)
        {
            if (p > 100)
            {
                p = 100;
            }
            int rv = UnityEngine.Random.Range(0, 100);
            int cp = 100 - p;
            if (rv <= cp)
            {
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// One entry of the table built by InitInteractCmd; requiredRelationType is null for
        /// commands flagged bAvailableForAllRelation.
        /// </summary>
        public class InteractCmd
        {
            public int cmdCategory;
            public int cmdID;
            public string cmdName;

            public bool bNeedData;


            public bool bAvailableForPlayer;
            public bool bAvailableForAllRelation;
            /// <summary>
            /// Relation value threshold, left at 0 where InitInteractCmd sets none (IDs 1, 4, 5 and
            /// 7).
            /// </summary>
            public int requiredRelation;
            public List<int> requiredRelationType;

            /// <summary>
            /// Left at 0 for every command except chat and the two gift commands.
            /// </summary>
            public float baseValueDelta;

            public int coefForGoodness;
            public int coefForDisposition;
        }



    }




}
