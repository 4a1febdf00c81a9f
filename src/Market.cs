/*
 * Serializable market stock made of a seasonal list of ingredient goods and a list of shop goods
 * per building. InitShop registers a building's goods from bag-item config, keyed by city, block
 * and building ids, and GetShop finds the entry again with the same three ids. RefreshShop rerolls
 * stock counts at most once per game day. RefreshIngredientGoods rebuilds the ingredient list from
 * the world's currently available ingredients.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
[Serializable]
public class Market
{
    public List<goodsItem> ingredientGoods = new List<goodsItem>();
    public List<shopGoods> shops = new List<shopGoods>();

    public List<goodsItem> IngredientGoodsItems
    {
        get
        {
            return ingredientGoods;
        }
    }

    /// <summary>
    /// Category 0 marks an ingredient, which is what IsIngredients tests and what
    /// RefreshIngredientGoods writes.
    /// </summary>
    public class goodsItem
    {
        public int category;
        public int type;
        public int count;
        public int level;
        public int price;

        public bool IsIngredients()
        {
            if (this.category == 0)
                return true;
            return false;
        }
    }

    public class shopGoods
    {
        public int shopCityID;
        public int shopBlockID;
        public int shopBuildingID;
        /// <summary>
        /// These three fields hold the game date of the last reroll; they start at zero until
        /// RefreshShop first writes them.
        /// </summary>
        public int yearLatestRefresh;
        public int monthLatestRefresh;
        public int dayLatestRefresh;
        public List<goodsItem> goods = new List<goodsItem>();        
    }

    /// <summary>
    /// Buildings with shopType 0 or below get no entry. No duplicate check is made, so registering
    /// a building twice adds two entries, and GetShop returns the first.
    /// </summary>
    public void InitShop(Sandbox.CityBuilding building)
    {
        if (building.shopType <= 0)
        {
            return;
        }
        shopGoods shop = new shopGoods();
        shop.shopCityID = building.cityID;
        shop.shopBlockID = building.blockID;
        shop.shopBuildingID = building.houseId;
        List <BagItemConfig> items = App.Game.GDHolder.GetBagItemsByShop(building.shopType);
        if (items != null && items.Count > 0)
        {
            foreach (BagItemConfig config in items)
            {
                goodsItem item = new goodsItem();
                item.category = config.category;
                item.type = config.id;
                item.price = config.value;
                // Each item's count starts at 1 until the first RefreshShop rerolls it.
                item.count = 1;
                shop.goods.Add (item);
            }
        }
        this.shops.Add(shop);
    }

    public shopGoods GetShop(Sandbox.CityBuilding building)
    {
        foreach (shopGoods shop in this.shops)
        {
            if (shop.shopCityID == building.cityID && shop.shopBlockID == building.blockID && shop.shopBuildingID == building.houseId){
                return shop;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null for a building that was never registered. A second call on the same game day
    /// returns the list without rerolling.
    /// </summary>
    public List<goodsItem> RefreshShop(Sandbox.CityBuilding building)
    {
        shopGoods shop = this.GetShop(building);
        if (shop == null)
        {
            return null;
        }
        //确认是否要刷新
        if (shop.yearLatestRefresh == App.Game.World.Year && shop.monthLatestRefresh == App.Game.World.Month 
            && shop.dayLatestRefresh == App.Game.World.Day)
        {
            return shop.goods;
        }
        foreach (goodsItem item in shop.goods)
        {
            // Random.Range with int arguments excludes the upper bound, so each count falls
            // between 0 and 9.
            item.count = UnityEngine.Random.Range(0,10);
        }
        shop.yearLatestRefresh = App.Game.World.Year;
        shop.monthLatestRefresh = App.Game.World.Month;
        shop.dayLatestRefresh = App.Game.World.Day;
        return shop.goods;
    }

    /// <summary>
    /// The list is cleared and then refilled. Only meat, vegetable and seasoning kinds are kept,
    /// each at level 1 with count 999 and its level-1 base price.
    /// </summary>
    public void RefreshIngredientGoods(int season)
    {
        this.ingredientGoods.Clear();
        foreach(int ingredientID in App.Game.World.currentWorldEffect.availableIngredients)
        {
            IngredientConfig config = App.Game.GDHolder.GetIngredientConfig(ingredientID);
            if (config.kind == IngredientKind.meat
                || config.kind == IngredientKind.vegetbale
                || config.kind == IngredientKind.seasoning)
            {
                ObjectLevelConfig oConfig = App.Game.GDHolder.GetObjectLevelConfig(config.id, 1);
                if (oConfig == null)
                {
                    Logger.LogError("无法找到等级信息  " + config.name + ", " + config.id + ", lv:" + 1);
                    // Returning here stops the whole rebuild, so the list keeps only the
                    // ingredients processed before the missing level.
                    return;
                }
                goodsItem item = new goodsItem();
                item.category = 0;
                item.type = config.id;
                item.count = 999;
                item.level = 1;
                item.price = oConfig.basePrice;
                this.ingredientGoods.Add(item);
            }
        }
    }
}
