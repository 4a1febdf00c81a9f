/*
 * Holds a serializable city record: an ID, a name and its list of blocks, which GetBlockByID
 * searches linearly by block ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sandbox
{
    #region 城市对象
    [System.Serializable]
    public class City
    {
        #region 属性

        public int cityID;          //城市ID
        public string cityName;     //城市名称

        #endregion

        #region 公用方法
        // 通过id获取街区
        public CityBlock GetBlockByID(int id)
        {
            // Stays null if no block matches, so callers must handle a null result; with duplicate
            // block IDs the first match in list order wins.
            CityBlock targetBlock = null;
            foreach (CityBlock curBlock in blockList)
            {
                if (curBlock.blockID == id)
                {
                    targetBlock = curBlock;
                    break;
                }
            }

            return targetBlock;
        }
        #endregion

        #region 内嵌对象

        public class tileCoord
        {
            public int x;
            public int y;
        }
        #endregion

        public List<CityBlock> blockList = new List<CityBlock>();
    }

    #endregion
}
