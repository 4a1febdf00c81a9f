/*
 * Describes one block of a city: its IDs and name, its buildings, road tile coordinates and
 * resident IDs, with helpers to pick a random resident or a building by list index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sandbox
{
    #region Block对象

    [System.Serializable]
    public class CityBlock
    {
        #region 属性

        public int cityID;          //城市ID
        public int blockID;         //街区ID
        public string blockName;    //街区名称
        public int GetRandomResidentId()
        {
            // With no residents, logs an error and returns -1 as a sentinel rather than indexing
            // an empty list.
            if (residentList.Count == 0)
            {
                Logger.LogError("街区" + blockName + "没有居民");
                return -1;
            }
            
            // The integer overload excludes the upper bound, so a list of 3 yields index 0, 1 or
            // 2.
            int randomIndex = UnityEngine.Random.Range(0, residentList.Count);
            return residentList[randomIndex];
        }
        
        public CityBuilding GetBuilding(int idx)
        {
            // No bounds check here; an index outside 0 to Count-1 makes the List indexer throw.
            return buildings[idx];
        }
        public List<CityBuilding> buildings = new List<CityBuilding>();           //包含建筑

        public List<City.tileCoord> roadTileCoords = new List<City.tileCoord>();  //包含路径的图素坐标
        public List<int> residentList = new List<int>();  //居民ID列表

        #endregion
    }

    #endregion
}
