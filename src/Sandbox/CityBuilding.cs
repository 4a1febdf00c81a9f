/*
 * Defines integer building-type codes and a serializable building record. Static predicates sort a
 * type code into overlapping groups: block-unique, service, common, dating, cafe and item shop.
 * GetOwnerType chains several of these predicates on the building's own buildingType to choose a
 * Chinese title for the owner. The predicates take a raw int, so they can be called without a
 * building instance.
 */
using UnityEngine;

namespace Sandbox
{
    /// <summary>
    /// Type codes run from 0 to 15, and totalType is 16, one more than the highest code
    /// (apartment).
    /// </summary>
    public class CityBuildingType
    {
        public static int flower = 0;
        public static int woods = 1;
        public static int fountain = 2;
        public static int villa = 3;
        /// <summary>
        /// showNameMin and showNameMax bound the range 4 to 14, which covers ingredientShop through
        /// giantShop and excludes flower, woods, fountain, villa and apartment.
        /// </summary>
        public static int showNameMin = 4;
        /// <summary>
        /// Shares the value 4 with showNameMin, so both names compare equal to a type code of 4.
        /// </summary>
        public static int ingredientShop = 4;
        public static int cafe1 = 5;
        public static int cafe2 = 6;
        public static int itemShop = 7;
        public static int cafe3 = 8;
        public static int library = 9;
        public static int mall = 10;
        public static int police = 11;
        public static int hospital = 12;
        public static int plaza = 13;
        public static int giantShop = 14;
        public static int apartment = 15;
        public static int showNameMax = 14;
        public static int totalType = 16;
    }
    #region 建筑对象

    [System.Serializable]
    public class CityBuilding
    {
        #region 属性

        public int cityID;             //城市ID
        public int blockID;            //所在街区ID
        public int x;                  //x轴
        public int y;                  //y轴
        public int buildingType;       //类型
        public bool isRoad;            //是否作为路径
        public int iii;                //i+i
        public int sortingOrder;       //图层
        public int houseId;            //店面ID
        public string name;            //建筑名称
        /// <summary>
        /// When true, GetOwnerType returns the landlord title whatever the buildingType is.
        /// </summary>
        public bool bIdleForPlayerUse = false; //给玩家自用的空置房间
        public int owner;                       //老板ID
        public int shopType;                    //商店类型
        #endregion

        #region 公用方法

        /// <summary>
        /// True for the four service types and the three shop types; the union of IsServiceBuilding
        /// and IsItemShop gives exactly this set.
        /// </summary>
        public static bool IsBlockOnlyBuilding(int buildingType)
        {
            // 本建筑是小区唯一类型的建筑
            if (buildingType == CityBuildingType.library
                || buildingType == CityBuildingType.police
                    || buildingType == CityBuildingType.hospital
                        || buildingType == CityBuildingType.mall
                            || buildingType == CityBuildingType.ingredientShop
                                || buildingType == CityBuildingType.itemShop
                                    || buildingType == CityBuildingType.giantShop)
            {
                return true;
            }
            return false;
        }

        public static bool IsServiceBuilding(int buildingType)
        {
            // 本建筑是小区服务性建筑
            if (buildingType == CityBuildingType.library
                || buildingType == CityBuildingType.police
                    || buildingType == CityBuildingType.hospital
                        || buildingType == CityBuildingType.mall)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Villa, apartment and the three cafes; this set overlaps IsDatingBuilding only in the
        /// cafes.
        /// </summary>
        public static bool IsCommonBuilding(int buildingType)
        {
            // 本建筑是小区普通建筑
            if (buildingType == CityBuildingType.villa
                || buildingType == CityBuildingType.apartment
                    || buildingType == CityBuildingType.cafe1
                        || buildingType == CityBuildingType.cafe2
                            || buildingType == CityBuildingType.cafe3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The block-only types plus the three cafes; flower, woods, fountain, villa and apartment
        /// are excluded.
        /// </summary>
        public static bool IsDatingBuilding(int buildingType)
        {
            // 本建筑是可约会建筑
            if (buildingType == CityBuildingType.library
                || buildingType == CityBuildingType.police
                    || buildingType == CityBuildingType.hospital
                        || buildingType == CityBuildingType.mall
                            || buildingType == CityBuildingType.ingredientShop
                                || buildingType == CityBuildingType.itemShop
                                    || buildingType == CityBuildingType.giantShop
                                        || buildingType == CityBuildingType.cafe1
                                            || buildingType == CityBuildingType.cafe2
                                                || buildingType == CityBuildingType.cafe3)
            {
                return true;
            }
            return false;
        }

        public static bool IsCafe(int buildingType)
        {
            // 本建筑是咖啡厅
            if (buildingType == CityBuildingType.cafe1
                || buildingType == CityBuildingType.cafe2
                    || buildingType == CityBuildingType.cafe3)
            {
                return true;
            }
            return false;
        }

        public static bool IsItemShop(int buildingType)
        {
            // 本建筑是道具店
            if (buildingType == CityBuildingType.ingredientShop
                || buildingType == CityBuildingType.itemShop
                    || buildingType == CityBuildingType.giantShop)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks run in order and the first match wins: a cafe with bIdleForPlayerUse set returns
        /// the landlord title, not the shop-owner one. Types in no group checked here, such as
        /// villa, apartment or flower, fall through to the property-owner title.
        /// </summary>
        public string GetOwnerType()
        {
            string sOwnerType = "";
            if (bIdleForPlayerUse)
            {
                sOwnerType = "房东";
            }
            else if (IsCafe(buildingType))
            {
                sOwnerType = "店主";
            }
            else if (IsItemShop(buildingType))
            {
                sOwnerType = "老板";
            }
            else if (IsServiceBuilding(buildingType))
            {
                sOwnerType = "负责人";
            }
            else
            {
                sOwnerType = "业主";
            }

            return sOwnerType;
        }

        #endregion
    }

    #endregion
}
