using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Sandbox
{
    public class Character
    {
        public int characterID;   //角色id				
        public string surName;
        public string name;   //人物姓名
        public int gender;   //人物性别				
        public int bornAge;      //人物年龄
        public int birthMonth;     //出生月份
        public int birthDay;     //出生月份内的日期
        public int birthCity;     //出生城市id					
        public int birthBlock;     //出生街区id					
        public rolePartsNew.BodyPartParam bodyParam;    //人物姿态信息
        public bool bPlayer;    //是否是玩家

        public int looking;    //人物相貌			
        public int charm;     //人物气质		
        public int disposition;    //人物性格				
        public int goodness;    //人物品性

        public int flavour;   //人物口味

        public float lookingPreference;		        //人物相貌偏好			
        public float charmPreference;		    //人物气质偏好		
        public float goodnessPreference;		    //人物品性偏好
        public float dispositionPreference;		//人物性格偏好
        public int lookingPreferenceBase;   //人物相貌偏好基数
        public int charmPreferenceBase; //人物气质偏好基数

        public int relationVarationTimeCoefForFriends;
        public int relationVarationTimeDurationForFriends;

        public int relationVarationTimeCoefForOthers;
        public int relationVarationTimeDurationForOthers;

        public float[] foodRegionPreferenceCoef = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        public float[] foodCategoryPreferenceCoef = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        // 这些属性都跟人物单角度相关,等到出生时确定
        public static int min_age = 50;      //出生年龄下限
        public static int max_age = 15;      //出生年龄上限			
        public static int min_looking = 0;  //出生相貌下限
        public static int max_looking = 49;  //出生相貌上限				
        public static int min_charm = 0;      //出生气质下限
        public static int max_charm = 49;      //出生气质上限			
        public static int max_disposition = 49;      //性格上限			
        public static int max_goodness = 49;      //品性上限
        public static int min_relation = 0;  //人与人关系下限
        public static int baseRelation = 150;
        public static int max_relation = 500;  //人与人关系上限
        public static float max_preference = 2f;  //偏好上限

        public int spouse; //配偶
        public int mother; //母亲
        public int father; //父亲
        public bool married;    //婚姻状态
        public int currentAge; //当前年龄

        public int cityID; //所在城市
        public int blockID; //所在街区

        public Location currentLocation; //当前位置
        public Location homeLocation; //住宅
        public Location workLocation; //工作地点

        //兴趣
        public int performance;  //表演  
        public int artistic;   //才艺
        public int plot;  //剧情
        public int scene;   //台词
        public int amusement;		//娱乐

        //喜恶

        public int favoriteDish;
        public int favoriteIngredient; //最爱食材
        public int dislikeDish;
        public int dislikeIngredient;  //最恶食材
        public int favoriteDishCategory; //最爱菜系
        public int dislikeDishCategory; //最恶菜系

        //工作
        public int occupation_category;
        public int occupation_level;
        public string occupation_category_name;
        public string occupation_level_name;
        public List<int> skills = new List<int>();

        //社会关系

        public List<int> friends = new List<int>();
        public List<int> lovers = new List<int>();
        public List<int> lovelorn = new List<int>();
        public List<int> dislike = new List<int>();
        public List<int> enemy = new List<int>();
        public List<int> acquaintances = new List<int>();
        public List<int> children = new List<int>();
        public List<int> siblings = new List<int>();

        public int priceSensitivity;  //价格敏感度

        public List<string> log = new List<string>();

        public bool bAlreadyChatWithPlayer = false;
        public bool bAlreadyGotGiftWithPlayer = false;
        public bool bAlreadyDateWithPlayer = false;
        public bool bWaitForDatingCompleted = false;
        public int bDatingBuildingId = 0;
        public int datingCharacterId;
        public int datingYear = 0;
        public int datingMonth = 0;
        public int datingDay = 0;
        public int[] giftGotByPlayerThisMonth = new int[5];

        public World.InteractCmd currentCmd;
        public Character currentCmdObjective;
        public int currentRelationType;
        public int currentRelationValue;

        public Dictionary<int, int> itemsInBag = new Dictionary<int, int>();

        private string[] surNames = new string[] {"张", "王", "赵", "李", "钱", "卫", "周", "杨", "柳", "马", "郭", "顾",
            "陆", "高", "俞", "尹", "孙", "郑", "丁", "文", "刑", "朱", "颜", "盛" };

        private string[] firstNamesForMale = new string[] {"强", "军", "明", "伟","大伟","小军", "林", "刚", "深","舜臣","若开","庆余" };
        private string[] firstNamesForFemale = new string[] { "静", "洁", "娜", "婷", "芙","小菡","娜娜","明艳", "蕴岚","晨","茜","若男", "思晗","晓青","韵" };
        public int specialRelationship;

        public void RandomName()
        {
            surName = surNames[Random.Range(0, surNames.Length)];

            if (gender == 0)
            {
                name = firstNamesForMale[Random.Range(0, firstNamesForMale.Length)];
                while (World.instance.IsNameOccupied(GetFullName()))
                    name = firstNamesForMale[Random.Range(0, firstNamesForMale.Length)];
            }
            else
            {
                name = firstNamesForFemale[Random.Range(0, firstNamesForFemale.Length)];
                while (World.instance.IsNameOccupied(GetFullName()))
                    name = firstNamesForFemale[Random.Range(0, firstNamesForFemale.Length)];
            }
        }

        public void Create(int sex = -1)
        {
            Debug.Log("创建角色...");

            characterID = World.instance.GenCharacterID();
            if (sex < 0)
            {
                gender = Random.Range(0, 2);
            }
            else
                gender = sex;
            surName = surNames[Random.Range(0, surNames.Length)];
            homeLocation = new Location();
            currentLocation = new Location();

            if (gender == 0)
            {
                name = firstNamesForMale[Random.Range(0, firstNamesForMale.Length)];
                while (World.instance.IsNameOccupied(GetFullName()))
                    name = firstNamesForMale[Random.Range(0, firstNamesForMale.Length)];
            }
            else
            {
                name = firstNamesForFemale[Random.Range(0, firstNamesForFemale.Length)];
                while (World.instance.IsNameOccupied(GetFullName()))
                    name = firstNamesForFemale[Random.Range(0, firstNamesForFemale.Length)];
            }

            if (App.Game != null)
            {
                surName = App.Game.GDHolder.GetRandomSurName();
                if (gender == 0)
                {
                    name = App.Game.GDHolder.GetRandomMaleFirstName();
                    while (World.instance.IsNameOccupied(GetFullName()))
                        name = App.Game.GDHolder.GetRandomMaleFirstName();
                }
                else
                {
                    name = App.Game.GDHolder.GetRandomFemaleFirstName();
                    while (World.instance.IsNameOccupied(GetFullName()))
                        name = App.Game.GDHolder.GetRandomFemaleFirstName();
                }
            }

            birthMonth = Random.Range(1, 13);
            birthDay = Random.Range(1, GameConfig.maxSteminaPerMonth+1);

            bornAge = Random.Range(min_age, max_age);
            currentAge = bornAge;
            if (currentAge > 22)
            {
                married = Random.Range(0, 10) > 6;
            }//适龄才有配偶

            charm = World.instance.randomND.Range(min_charm, max_charm);
            looking = World.instance.randomND.Range(min_looking, max_looking);
            disposition = Random.Range(0, 50);
            goodness = Random.Range(0, 50);
            priceSensitivity = Random.Range(0, 100);

            flavour = Random.Range(0, 30);

            lookingPreference = Random.Range(0, max_preference);
            charmPreference = Random.Range(0, max_preference);
            dispositionPreference = Random.Range(0, max_preference);
            goodnessPreference = Random.Range(0, max_preference);

            charmPreferenceBase = World.instance.randomND.Range(min_charm, max_charm) / 10;
            lookingPreferenceBase = World.instance.randomND.Range(min_looking, max_looking) / 10;

            relationVarationTimeCoefForFriends = -1;
            relationVarationTimeDurationForFriends = 1;
            relationVarationTimeCoefForOthers = -1;
            relationVarationTimeDurationForOthers = 1;

            performance = World.instance.randomND.Range(1, 100);
            artistic = World.instance.randomND.Range(1, 100);
            plot = World.instance.randomND.Range(1, 100);
            amusement = World.instance.randomND.Range(1, 100);
            scene = World.instance.randomND.Range(1, 100);

            int ranFoodId;

            if (App.Instance != null)
            {
                ranFoodId = App.Game.GDHolder.GetRandomIngredientID();
                favoriteIngredient = ranFoodId;
                ranFoodId = App.Game.GDHolder.GetRandomDishID();
                favoriteDish = ranFoodId;

                ranFoodId = App.Game.GDHolder.GetRandomIngredientID();
                while (ranFoodId == favoriteIngredient)
                    ranFoodId = App.Game.GDHolder.GetRandomIngredientID();
                dislikeIngredient = ranFoodId;
                ranFoodId = App.Game.GDHolder.GetRandomDishID();
                while (ranFoodId == favoriteDish)
                    ranFoodId = App.Game.GDHolder.GetRandomDishID();
                dislikeDish = ranFoodId;
            }

            //工作

            if (App.Game != null)
            {
                int sk = Random.Range(0, 4); //随机拥有几个技能
                for (int j = 0; j < sk;)
                {
                    int id = App.Game.GDHolder.GetRandomSkillID();
                    if (!skills.Contains(id))
                    {
                        skills.Add(id);
                        j++;
                    }
                }
            }

            if (App.Game != null)
            {
                int category = App.Game.GDHolder.GetRandomCareerCategory();
                int level = App.Game.GDHolder.GetRandomCareerLevel(category);
                UpdateOccupation(category, level);
            }

            int i;

            i = 0;
            i = GameConfig.FoodRegion.min;
            for (; i < GameConfig.FoodRegion.max; ++i)
            {
                int rn = 3 - Random.Range(1, 6);
                foodRegionPreferenceCoef[i] = (1 + rn * (0.5f));
            }
            i = GameConfig.FoodCategory.min;
            for (; i < GameConfig.FoodCategory.max; ++i)
            {
                int rn = 3 - Random.Range(1, 6);
                foodCategoryPreferenceCoef[i] = (1 + rn * (0.5f));
            }


        }


        public void UpdateOccupation(int category, int level)
        {
            CareerConfig cc = App.Game.GDHolder.GetCareerConfig(category, level);
            if (cc == null)
            {
                Logger.LogError("无法找到职业信息");
            }
            occupation_category = category;
            occupation_level = level;
            occupation_category_name = cc.c_name;
            occupation_level_name = cc.l_name;
        }


        public void Initialize()
        {
        }


        public void UpdateSelf()
        {
        }

        public void UpdateRelation()
        {
        }

        public void CreateRelationshipWith(Character other,int rValue,int rType = RelationType.acquaintance)
        {
            // 认识一个角色
            Relation r = new Relation();
            r.c1ID = this.characterID;
            r.c2ID = other.characterID;
            r.relationship = rValue;
            r.relationType = rType;

            World.instance.charRelations.Add(r);
            Logger.LogCharacter(GetFullName() +"  街区：" +blockID+ "   认识了" + other.GetFullName() + "  街区："+ other.blockID);
        }

        public void CreateRelationshipWith(Character other)
        {
            // 认识一个角色（不指定关系类型似乎有问题）
            Relation r = new Relation();
            r.c1ID = this.characterID;
            r.c2ID = other.characterID;
            r.relationship = baseRelation+
                CalcRelationValueChangeByCharacterPersonality(1,this,other);
            r.relationType = RelationType.acquaintance;

            World.instance.charRelations.Add(r);

            CityBuilding bd = World.instance.GetBuilding(this.currentLocation.cityID, this.currentLocation.blockID, this.currentLocation.buildingID);
            AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "  认识了" + GameConfig.peoleNameColorCode + other.GetFullName());
        }

        public void AddLog(string s)
        {
            Logger.LogCharacter(GetFullName() + s);
            string s1 = World.instance.GetDateTimeString() + ": " + s;
            this.log.Add(s1);
        }

        public List<World.InteractCmd> FindAvailableCmd(Character other)
        {
            Relation r = World.instance.GetRelationOf2Char(this, other);
            List<World.InteractCmd> canda = new List<World.InteractCmd>();
            foreach (World.InteractCmd cmd in World.instance.allInteractCmdList)
            {

                if ((this.bPlayer == true && cmd.bAvailableForPlayer == false))
                {
                    continue;
                }

                if (cmd.bAvailableForAllRelation == true)
                {
                    canda.Add(cmd);
                    continue;
                }
                if (r == null)
                    continue;
                if (cmd.requiredRelation > 0 &&cmd.requiredRelation < r.relationship )
                {
                    if (cmd.requiredRelationType.Count > 0)
                    {
                        if( cmd.requiredRelationType.Contains(r.relationType ) )
                            canda.Add(cmd);
                    }
                    else
                        canda.Add(cmd);
                }
                else if (cmd.requiredRelation == 0
                    && cmd.requiredRelationType.Count > 0
                    && cmd.requiredRelationType.Contains(r.relationType))
                {
                    canda.Add(cmd);
                }
            }

            
            return canda;
        }


        public void ChatWithOther(Character other)
        {
            Relation r = World.instance.GetRelationOf2Char(this, other);
            List<World.InteractCmd> cmds = FindAvailableCmd(other);
           

            if (r == null)
            {
                Logger.LogError("Error! ChatWithOther failed since relation between " + GetFullName() + " with " + other.GetFullName() + " is NULL!");
                return;
            }

            List<InteractCmdWish> l = new List<InteractCmdWish>();

            int ranCmd = Random.Range(0, cmds.Count);
            foreach (World.InteractCmd cmd in cmds)
            {
                InteractCmdWish w = new InteractCmdWish();
                w.wish = 100;
                w.cmdId = cmd.cmdID;

                int goodness_preference = Mathf.FloorToInt(
                    (this.goodness - Character.max_goodness / 2) * cmd.coefForGoodness * this.goodnessPreference);

                int disposition_preference = Mathf.FloorToInt(
                   (this.disposition - Character.max_disposition / 2) * cmd.coefForDisposition * this.dispositionPreference);

                w.wish += goodness_preference;
                w.wish += disposition_preference;

                w.wish += Random.Range(1, 10); //增加一个随机因素
                //判定是否满足社交指令的条件（如果不满足条件，就将其过滤掉
                if (cmd.cmdID == InteractCmd.giveGift)
                {
                    if (this.itemsInBag.Count == 0)
                    {
                        w.wish -= 100;  //没有可送的物品
                    }
                }
                else if (cmd.cmdID == InteractCmd.propose)
                {
                    if (bWaitForDatingCompleted)
                    {
                        w.wish -= 100;  //不希望在有了约会的情况下再发起约会
                    }
                }
                else if (cmd.cmdID == InteractCmd.learnSkill)
                {
                    bool bHasSkill2Teach = false;
                    foreach(int s in other.skills)
                    {
                        if(!this.skills.Contains(s))
                        {
                            bHasSkill2Teach = true;
                            break;
                        }
                    }
                    if(!bHasSkill2Teach)
                        w.wish -= 100;
                }
                else if (cmd.cmdID == InteractCmd.teachSkill)
                {
                    if(HasSkill2Learn(other) == false)
                        w.wish -= 100;
                }


                if(cmd.cmdID!= InteractCmd.teachSkill)
                    l.Add(w);
                else
                {
                    if(w.wish >=0)
                        l.Add(w);
                }
            }

            l.Sort(InteractCmdWish.CompareWish);
            int id = -1;
            World.InteractCmd cmdPick = null;

            if (l.Count > 0)
            {
                id = l[0].cmdId;
                cmdPick = World.instance.GetInteractCmd(id);
            }

            if (cmdPick == null)
            {
                Logger.LogError("没有可供选择的社交指令");
                return;
            }

            int dataFromInteractCmd = 0;
            if (cmdPick.bNeedData)
            {
                dataFromInteractCmd = this.PrepareInteractCmdData(cmdPick, other, r);
            }
            this.PerformInteractCmd(cmdPick, other, r, dataFromInteractCmd);
        }

        public bool HasSkill2Learn(Character other)
        {
            bool bHasSkill = false;
            foreach (int s in other.skills)
            {
                SkillConfig skillCfg = App.Game.GDHolder.GetSkillConfig(s);
                if (this.bPlayer ? skillCfg.bPlayerCanLearn : true)
                {
                    if (!this.skills.Contains(s))
                    {
                        bHasSkill = true;
                        break;
                    }
                }
            }

            return bHasSkill;
        }

        int CalcRelationValueChangeByCharacterPersonality(float baseValue,Character c,Character cc)
        {
            Relation r = World.instance.GetRelationOf2Char(this, cc);
            float relationTypeValue = 0;

            float charmDelta = cc.charmPreference * (c.GetCharmLevel() - cc.charmPreferenceBase);


            int byPersonalityValue = (c.disposition >= Character.max_disposition / 2) && (cc.disposition >= Character.max_disposition / 2)
                || (c.disposition < Character.max_disposition / 2) && (cc.disposition < Character.max_disposition / 2) 
                ? 1 : -1;

            float dispositionDelta = cc.dispositionPreference * byPersonalityValue * Mathf.Abs(c.GetDispositionLevel() - cc.GetDispositionLevel());

            byPersonalityValue = (c.goodness >= Character.max_goodness / 2) && (cc.goodness >= Character.max_goodness / 2) 
                || (c.goodness < Character.max_goodness / 2) 
                && (cc.goodness < Character.max_goodness / 2) 
                ? 1 : -1;
             
            float goodnessDelta = cc.goodnessPreference * byPersonalityValue * Mathf.Abs(c.GetGoodnessLevel() - cc.GetGoodnessLevel());

            float res = baseValue +  charmDelta   + relationTypeValue + goodnessDelta + dispositionDelta;

            return Mathf.FloorToInt(res);

        }

        public int PrepareInteractCmdData(World.InteractCmd cmd, Character other, Relation relation)
        {
            int data = 0;
            switch (cmd.cmdID)
            {
                case InteractCmd.giveGift: //送礼物
                    if (this.itemsInBag.Keys.Count > 0)
                    {
                        int count = UnityEngine.Random.Range(0, this.itemsInBag.Keys.Count);
                        int itemId = this.itemsInBag.Keys.ElementAt(count);

                        data = itemId;
                    }
                    break;
                case InteractCmd.giveGift_reject://拒绝礼物
                    if (other.itemsInBag.Keys.Count > 0)
                    {
                        int count = UnityEngine.Random.Range(0, other.itemsInBag.Keys.Count);
                        int itemId = other.itemsInBag.Keys.ElementAt(count);
                        data = itemId;
                    }
                    break;
                case InteractCmd.propose:  //发起约会
                    {
                        List<CityBuilding> temp = new List<CityBuilding>();
                        
                        if (this.bPlayer)
                        {
                            foreach (CityBuilding bld2 in CityBlockFrame.blockToShowDetail.buildings)
                            {
                                if (CityBuilding.IsDatingBuilding(bld2.buildingType))
                                {
                                    temp.Add(bld2);
                                }
                            }
                        }
                        else
                        {
                            foreach (CityBuilding bld2 in World.instance.GetCityByID(this.cityID).GetBlockByID(this.blockID).buildings)
                            {
                                if (CityBuilding.IsDatingBuilding(bld2.buildingType))
                                {
                                    temp.Add(bld2);
                                }
                            }
                        }

                        
                        int randomIndex = UnityEngine.Random.Range(0, temp.Count);
                        data = temp[randomIndex].houseId;
                    }
                    break;
                case InteractCmd.learnSkill: //学习技能
                    {
                        //随机选择一个对方的技能
                        List<int> newSkills = new List<int>();

                        foreach (int s in other.skills)
                        {
                            if (!this.skills.Contains(s))
                                newSkills.Add(s);
                        }
                        int index = UnityEngine.Random.Range(0, newSkills.Count);
                        data = newSkills[index];
                    }
                    break;
                case InteractCmd.teachSkill: //教授技能
                    {
                        //随机选择一个自己有的技能
                        List<int> newSkills = new List<int>();

                        foreach (int s in this.skills)
                        {
                            if (!other.skills.Contains(s))
                                newSkills.Add(s);
                        }

                        int index  = UnityEngine.Random.Range(0, newSkills.Count);
                        if(index >= newSkills.Count)
                        {
                            Debug.LogError("错误！" + index + " >=" + newSkills.Count);
                            return 0;
                        }
                        data = newSkills[index];
                    }
                    break;
            }

            return data;

        }

        public void HandleDatingResult(bool bSuccess,Character other)
        {
            this.bWaitForDatingCompleted = false;
            other.bWaitForDatingCompleted = false;
            this.bDatingBuildingId = -1;
            other.bDatingBuildingId = -1;
            this.datingCharacterId = -1;
            other.datingCharacterId = -1;

            int baseRelationValue = bSuccess ? 1 : -1;
            int relationChangeValue = this.CalcRelationValueChangeByCharacterPersonality(baseRelationValue, this, other);
            World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);

            string sResult = bSuccess ? "成功" : "失败";
            Logger.LogYellow(this.GetFullName() + "与" + other.GetFullName() + "执行相约" + sResult);

            if(other.bPlayer)
            {
                DataSysUser userDataSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

                userDataSys.viewUser.bDatingWithSomeoneFailed = true;
                userDataSys.viewUser.roleIdOfDatingFailed = this.characterID;
            }


        }

        public int PerformInteractCmd(World.InteractCmd cmd, Character other, Relation relation, int data = 0)
        {
            int handleResult = 0; //社交是否成功进行

            this.currentCmd = cmd;
            this.currentCmdObjective = other;
            this.currentRelationType = relation.relationType;
            this.currentRelationValue = relation.relationship;

            if (this.bPlayer)
            {
                DataSysUser uDataSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
                uDataSys.UpdateRoleWishes(RoleWishCategory.social, cmd.cmdID);
            }

            CityBuilding bd = World.instance.GetBuilding(this.currentLocation.cityID, this.currentLocation.blockID, this.currentLocation.buildingID);
            int relationChangeValue = 0;
            switch (cmd.cmdID)
            {
                case InteractCmd.chat: //交谈
                    relationChangeValue =
                        CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                    World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                    handleResult = relationChangeValue > 0 ? 1 : 0;

                    if (relationChangeValue > 0)
                    {
                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "与" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + "相谈甚欢");
                    }
                    else
                    {
                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "与" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + "话不投机");
                    }

                    break;
                case InteractCmd.appraise: //吹捧拍马屁就是了
                    relationChangeValue =
                        CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                    World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                    handleResult = relationChangeValue > 0 ? 1 : 0;

                    if (relationChangeValue > 0)
                    {
                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + cmd.cmdName +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + " 对方欣然接受");
                    }
                    else
                    {
                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + cmd.cmdName +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + " 但马屁拍在了马腿上");
                    }

                    break;
                case InteractCmd.flirt: //调情
                    relationChangeValue =
                        CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                    World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                    handleResult = relationChangeValue > 0 ? 1 : 0;
                    AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + cmd.cmdName +
                            GameConfig.peoleNameColorCode + other.GetFullName() + "[-]");
                    break;
                case InteractCmd.giveGift:
                    int itemId = data;
                    if (itemId > 0)
                    {
                        RemoveItemInBag(itemId,1);
                        BagItemConfig itemCfg = App.Game.GDHolder.GetBagItemConfig(itemId);

                        int baseValue = itemCfg.value *5;
                        float preference = GetPreferenceCoef(itemCfg);
                        int changeValue = Mathf.FloorToInt(baseValue * preference);
                        World.instance.ChangeRelationValueOf2Char(this, other, changeValue);
                        handleResult = 1;

                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName );
                    }
                    break;
                case InteractCmd.giveGift_reject:
                    if (data > 0)
                    {
                        other.RemoveItemInBag(data,1);
                        AddItemInBag(data,1);
                        BagItemConfig itemCfg = App.Game.GDHolder.GetBagItemConfig(data);
                        relationChangeValue =
                           CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta * itemCfg.value, this, other);
                        World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                        if (relationChangeValue > 0)
                        {

                            AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" +"对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName + ", "  + other.GetFullName() + "却甘之若饴");
                        }
                        else
                        {

                            AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName + ", " + other.GetFullName() + "感觉很无礼");
                        }
                    }
                    break;
                case InteractCmd.establishFriendship://认作朋友
                    AddFriend(other, relation);
                    relationChangeValue =
                        CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                    World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                    handleResult = 1;

                    AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "与" + GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName );
                    break;
                case InteractCmd.propose:
                    if(bPlayer)
                    {
                        if(this.bWaitForDatingCompleted)
                        {
                            HandleDatingResult(true, other);
                            handleResult = 1;

                        }
                        else
                        {
                            this.bWaitForDatingCompleted = true;
                            this.bDatingBuildingId = data;
                            this.datingCharacterId = other.characterID;
                            this.datingDay = World.instance.NextDay;
                            this.datingMonth = World.instance.NextDayMonth;
                            this.datingYear = World.instance.NextDayYear;
                            
                            other.bWaitForDatingCompleted = true;
                            other.bDatingBuildingId = data;
                            other.datingCharacterId = this.characterID;
                            other.datingDay = World.instance.NextDay;
                            other.datingMonth = World.instance.NextDayMonth;
                            other.datingYear = World.instance.NextDayYear;

                            relationChangeValue =
                                CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                            handleResult = relationChangeValue > 0 ? 1 : 0;

                            AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "与" + GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName + "在某地见面");
                        }
                    }
                    else
                    {
                        this.bWaitForDatingCompleted = true;
                        this.bDatingBuildingId = data;
                        this.datingCharacterId = other.characterID;
                        this.datingDay = World.instance.NextDay;
                        this.datingMonth = World.instance.NextDayMonth;
                        this.datingYear = World.instance.NextDayYear;
                        
                        other.bWaitForDatingCompleted = true;
                        other.bDatingBuildingId = data;
                        other.datingCharacterId = this.characterID;
                        other.datingDay = World.instance.NextDay;
                        other.datingMonth = World.instance.NextDayMonth;
                        other.datingYear = World.instance.NextDayYear;

                        relationChangeValue =
                            CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                        handleResult = relationChangeValue > 0 ? 1 : 0;

                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "与" + GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName + "在某地见面");

                    }
                    break;
                case InteractCmd.romanceMove://浪漫举止
                    if (this.siblings.Contains(other.characterID))
                    { handleResult = 0; }
                    else if (this.children.Contains(other.characterID))
                    { handleResult = 0; }
                    else
                    {
                        AddLover(other, relation);
                        relationChangeValue =
                            CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                        World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                        handleResult = 1;
                        if (bPlayer)
                        {
                            DataSysUser uDataSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
                            uDataSys.UpdateRoleWishes(RoleWishCategory.love, other.characterID);
                        }
                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName);
                    } //亲密关系才可以执行的
                    break;
                case InteractCmd.confession://告白
                    if (this.Spouse != null)
                    {
                        handleResult = 0;
                    }
                    else if (other.Spouse != null)
                    {
                        handleResult = 0;
                    }
                    else
                    {
                        relation.relationType = RelationType.marrage;
                        this.spouse = other.characterID;
                        other.spouse = this.characterID;

                        relationChangeValue =
                            CalcRelationValueChangeByCharacterPersonality(cmd.baseValueDelta, this, other);
                        World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);
                        handleResult = 1;

                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName);
                    }
                    break;

                case InteractCmd.getCloser://亲近
                    if (this.siblings.Contains(other.characterID))
                    { handleResult = 0; }
                    else if (this.children.Contains(other.characterID))
                    {
                        handleResult = 0; }
                    else
                    {
                        this.lovelorn.Add(other.characterID);
                        handleResult = 1;
                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName);

                    }
                    break;
                case InteractCmd.learnSkill:
                    {
                        relationChangeValue = (int)((App.Game.GDHolder.GetSkillConfig(data).level + 1) * cmd.baseValueDelta); ;
                        int needRelationValue = Character.baseRelation + relationChangeValue;
                        if (relation.relationship < needRelationValue)
                        {
#if DEBUG
                            Logger.LogError("关系值不满足,学习发起失败");
#endif
                            handleResult = 0;
                        }
                        else
                        {
                            string lnName = DoStudy(this, other, data);
                            World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue *(-1));

                            AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "向" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName + " " + lnName);

                            handleResult = 1;
                        }
                    }
                    break;
                case InteractCmd.teachSkill:
                    if (data > 0)
                    {
                        relationChangeValue = (int)((App.Game.GDHolder.GetSkillConfig(data).level + 1) * cmd.baseValueDelta);
                        string tcName = this.DoTeach(this, other, data);
                        World.instance.ChangeRelationValueOf2Char(this, other, relationChangeValue);

                        AddLog("在 " + GameConfig.buildingNameColorCode + bd.name + "[-]" + "对" +
                                GameConfig.peoleNameColorCode + other.GetFullName() + "[-]" + cmd.cmdName + " " + tcName);
                    }
                    break;
            }

            return handleResult;
        }

        public bool DoResultForChatWithPlayer(ChatQuizConfig chatQuizCfg, int answerId, out string answerTxt,out float resultCoef)
        {
            bool suc = true;
            /*
             * 返回提问者的回复，同时改变双方关系值
             * 
             * 角色回复也是由两部分组成，已经对话本身的内容，还有双方好感度的变化
             * chatQuizCfg.rsp2Answer1
             */
            DataSysUser d = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

            List<int> rsps = null;
            List<int> rspsTxts = null;

            if (answerId == 1)
            {
                rsps = chatQuizCfg.rsp2Answer1;
                rspsTxts = chatQuizCfg.rspTxt2Answer1;
            }
            else if (answerId == 2)
            {
                rsps = chatQuizCfg.rsp2Answer2;
                rspsTxts = chatQuizCfg.rspTxt2Answer2;
            }
            else if (answerId == 3)
            {
                rsps = chatQuizCfg.rsp2Answer3;
                rspsTxts = chatQuizCfg.rspTxt2Answer3;
            }

            int index = -1;
            if (chatQuizCfg.category == 1)
            {
                index = this.GetFlavourLevel(); //人物口味
            }
            else if (chatQuizCfg.category == 2)
            {
                index = 0;
            }

            answerTxt = "";
            resultCoef = 0f;
            if (index >= 0 && index < rsps.Count)
            {
                float coef = (float)rsps[index];
                resultCoef = coef;
                int rspTxtId = rspsTxts[index];
                ScenarioConfig rspTxtCfg =
                    App.Game.GDHolder.ScenarioConfMgr.QueryConfig(rspTxtId);
                if (rspTxtCfg != null)
                {
                    var answeLine = UIUtil.GetFullDialogText(rspTxtCfg.ScenarioLines[1]);
                    answerTxt = answeLine;
                }
                else
                    suc = false;
                int delta = Mathf.FloorToInt(coef);

                App.Game.World.ChangeRelationValueOf2Char(d.viewUser.myCharacter, this, delta);
            }
            else
                suc = false;

            return suc;
        }

        public void AddFriend(Character one, Relation relation)
        {
            relation.relationType = RelationType.friend;
            this.friends.Add(one.characterID);
            one.friends.Add(this.characterID);
            if (this.acquaintances.Contains(one.characterID))
            {
                this.acquaintances.Remove(one.characterID);
            }
            if (one.acquaintances.Contains(this.characterID))
            {
                one.acquaintances.Remove(this.characterID);
            }
        }

        public void AddAcquaintance(Character one, Relation relation)
        {
            relation.relationType = RelationType.acquaintance;
            this.acquaintances.Add(one.characterID);
            one.acquaintances.Add(this.characterID);
        }

        public void AddLover(Character one, Relation relation)
        {
            relation.relationType = RelationType.lover;
            this.lovers.Add(one.characterID);
            one.lovers.Add(this.characterID);
        }

        private string DoTeach(Character one, Character other, int skillId)
        {
            other.skills.Add(skillId);
            if (other.bPlayer)
            {
                DataSysUser d = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
                d.OnSkillLearned(skillId);
            }
            SkillConfig skillCfg = App.Game.GDHolder.GetSkillConfig(skillId);
            return skillCfg.name + " lv" + skillCfg.level;
        }

        private string DoStudy(Character one, Character other, int skillId)
        {
            one.skills.Add(skillId);
            if (one.bPlayer)
            {
                DataSysUser d = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
                d.OnSkillLearned(skillId);
            }

            SkillConfig skillCfg = App.Game.GDHolder.GetSkillConfig(skillId);
            return skillCfg.name + " lv" + skillCfg.level;
        }

        protected float GetPreferenceCoef(BagItemConfig item)
        {
            float res = 0f;
            float coefCategory = this.foodCategoryPreferenceCoef[item.category];
            float coefRegion = this.foodRegionPreferenceCoef[item.region];
            res = coefCategory + coefRegion;
            Logger.Log("礼物的喜好系数为" + res);
            return res;
        }

        public bool RecordGiftFromPlayer(int giftId)
        {
            int index = -1;
            for (int i = 0; i < this.giftGotByPlayerThisMonth.Length; ++i)
            {
                if (this.giftGotByPlayerThisMonth[i] == 0)
                {
                    index = i;
                    break;
                }
            }

            if (index < 0)
                return false;

            this.giftGotByPlayerThisMonth[index] = giftId;
            return true;
        }

        public int[] GetGiftFromPlayerThisMonth()
        {
            return this.giftGotByPlayerThisMonth;
        }

        public int GetTimesLeftForPlayerGift()
        {
            int left = -1;
            for (int i = 0; i < this.giftGotByPlayerThisMonth.Length; ++i)
            {
                if (this.giftGotByPlayerThisMonth[i] == 0)
                {
                    left = i;
                    break;
                }
            }

            if (left < 0)
                return 0;
            else
            return this.giftGotByPlayerThisMonth.Length - left;
        }

        public void AddItemInBag(int itemId, int count = 1)
        {
            if (this.itemsInBag.ContainsKey(itemId))
            {
                this.itemsInBag[itemId] += count;
            }
            else
                this.itemsInBag.Add(itemId, count);
        }

        public void RemoveItemInBag(int itemId, int count = 1)
        {
            if (this.itemsInBag.ContainsKey(itemId))
            {
                this.itemsInBag[itemId] -= count;

                if (this.itemsInBag[itemId] <= 0)
                {
                    this.itemsInBag.Remove(itemId);
                }
            }
            else
            {
                Logger.LogError(GetFullName() + " 试图删除并不拥有的物品 " + itemId);
                return;
            }
           
        }

        public int GetRandomItemInBag()
        {
            int count = UnityEngine.Random.Range(0, this.itemsInBag.Keys.Count);
            int itemId = this.itemsInBag.Keys.ElementAt(count);

            return itemId;
        }

        public void UseSkillToCreateItem()
        {
            if (skills.Count == 0)
                return;
            int r = Random.Range(0, skills.Count);
            int skillId = skills[r];
            SkillConfig config = App.Game.GDHolder.GetSkillConfig(skillId);
            r = Random.Range(0, config.dishes.Count);
            int dishId = config.dishes[r];
            int itemId = App.Game.GDHolder.GetBagItemIdByParam(dishId);
            AddItemInBag(itemId);

            BagItemConfig bagItemCfg = App.Game.GDHolder.GetBagItemConfig(itemId);
            if (bagItemCfg != null)
                Logger.LogCharacter(GetFullName() + " 制作了 " + bagItemCfg.name);
            else
                Logger.Log("无法找到物品配置 " + itemId + ", " + dishId + ", 技能 " + skillId);
        }

        public string GetGenderString()
        {
            if (this.gender == 0)
                return "男";
            else
                return "女";
        }

        public string GetFullName()
        {
            return surName + name;
        }

        public string GetMarrageString()
        {
            if (!married)
                return "单身";
            else
                return "已婚";
        }

        public string GetAgeString()
        {
            return this.currentAge + "岁";
        }

        public string GetBirthDayString()
        {
            return this.birthMonth + "月" + this.birthDay + "日";
        }

        public int GetLookingLevel()
        {
            return this.looking / 10;
        }

        public string GetLookingString()
        {
            string res = "普通";
            int levelLooking = GetLookingLevel();
            switch (levelLooking)
            {
                case 0:
                    res = "恐怖";
                    break;
                case 1:
                    res = "丑陋";
                    break;
                case 2:
                    res = "平平无奇";
                    break;
                case 3:
                    res = "出众";
                    break;
                case 4:
                    res = "绝世";
                    break;
            }

            return res;
        }

        public int GetCharmLevel()
        {
            return this.charm / 10;
        }

        public string GetCharmString()
        {
            string res = "普通";
            int levelCharm = GetCharmLevel();
            switch (levelCharm)
            {
                case 0:
                    res = "尖酸刻薄";
                    break;
                case 1:
                    res = "呆若木鸡";
                    break;
                case 2:
                    res = "平平无奇";
                    break;
                case 3:
                    res = "善解人意";
                    break;
                case 4:
                    res = "如沐春风";
                    break;
            }

            return res;
        }

        public int GetDispositionLevel()
        {
            return this.disposition / 10;
        }

        public string GetDispositionString()
        {
            string res = "普通";
            int levelDisposition = GetDispositionLevel();
            switch (levelDisposition)
            {
                case 0:
                    res = "保守";
                    break;
                case 1:
                    res = "矜持";
                    break;
                case 2:
                    res = "沉稳";
                    break;
                case 3:
                    res = "主动";
                    break;
                case 4:
                    res = "冲动";
                    break;

            }

            return res;
        }

        public int GetFlavourLevel()
        {
            return this.flavour / 10;
        }

        public string GetFlavourString()
        {
            string res = "普通";
            int levelFlavour = GetFlavourLevel();
            switch (levelFlavour)
            {
                case 0:
                    res = "甜党";
                    break;
                case 1:
                    res = "一般";
                    break;
                case 2:
                    res = "咸党";
                    break;
            }

            return res;
        }

        public int GetGoodnessLevel()
        {
            return this.goodness / 10;
        }

        public string GetGoodnessString()
        {
            string res = "普通";
            int levelGoodness = GetGoodnessLevel();
            switch (levelGoodness)
            {
                case 0:
                    res = "自私";
                    break;
                case 1:
                    res = "偏私";
                    break;
                case 2:
                    res = "中庸";
                    break;
                case 3:
                    res = "公允";
                    break;
                case 4:
                    res = "无我";
                    break;

            }

            return res;
        }

        public string GetFullCareerString()
        {
            return this.occupation_level_name + " / " + this.occupation_category_name;
        }

        public float GetRelationRatio(int relationShip)
        {
            float ratio = 1.0f * relationShip / Character.max_relation;
            return ratio;
        }

        public int GetRelationLevel(int relationShip)
        {
            return relationShip / 50;
        }

        public string GetRelationShipString(int relationShip)
        {
            string ret = "不渝";
            switch (relationShip / 50)
            {
                case 0:
                    ret = "陌路";
                    break;
                case 1:
                    ret = "陌路";
                    break;
                case 2:
                    ret = "陌路";
                    break;
                case 3:
                    ret = "冷淡";
                    break;
                case 4:
                    ret = "融洽";
                    break;
                case 5:
                    ret = "友好";
                    break;
                case 6:
                    ret = "喜爱";
                    break;
                case 7:
                    ret = "亲密";
                    break;
                case 8:
                    ret = "不渝";
                    break;
            }

            return ret;
        }

        public Character Spouse
        {
            get
            {
                return App.Game.World.GetCharacterByID(this.spouse);
            }
        }

        public Character Mother
        {
            get
            {
                return App.Game.World.GetCharacterByID(this.mother);
            }
        }


        public Character Father
        {
            get
            {
                return App.Game.World.GetCharacterByID(this.father);
            }
        }

    }
}
