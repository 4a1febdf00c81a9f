/*
 * Keeps a client-side cache of shops keyed by shop id and counts down each cached shop's
 * instruction timer once per second. Static helpers answer questions about a single shop: whether
 * the current frame hour falls within its service hours, and whether it stocks an ingredient or
 * equipment of a given type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataSysShop : DataSys
{
    public Dictionary<int, PBViewShop> shopDic = new Dictionary<int, PBViewShop>();

    public DataSysShop(int id) : base(id)
    {
    }

    //客户端每秒维护商品列表计时器
    public void UpdataPerSec(int Delta)
    {        
        foreach(var shop in shopDic.Values)
        {
            if (shop.timeLeftToApplyInstructions >= 0)
            {
                // Each second of Delta removes 1000 from the timer. The timer stops falling once
                // it is negative, so a value of 500 with Delta 1 ends at -500.
                shop.timeLeftToApplyInstructions -= (Delta * 1000);
            }
        }
    }

    public void UpdateShop(PBViewShop shop)
    {
        if (!shopDic.ContainsKey(shop.id))
        {
            shopDic.Add(shop.id, shop);
        }
        else
        {
            // The incoming object replaces the stored one, so its timer value takes over.
            shopDic[shop.id] = shop;
        }
    }
    public void DelShop(PBViewShop shop)
    {
        shopDic.Remove(shop.id);
    }
    public void ClearAllShops()
    {
        shopDic.Clear();
    }
    public PBViewShop GetShopDataById(int shopId)
    {
        if (shopDic.ContainsKey(shopId))
        {
            return shopDic[shopId];
        }
        return null;
    }

    public static bool IsShopOpen(PBViewShop shop)
    {
        //判断当前时间是否在营业时间内
        DateTime dt = SysUtil.LongToDateTime(App.TimeClock.FrameTime);
        // The hour window is half-open, so with hours 9 to 21 a shop is open at 9:00 but closed at
        // 21:00.
        if (dt.Hour >= shop.serviceStartTime && dt.Hour < shop.serviceEndTime)
        {
            return true;
        }
        return false;
    }

    public static bool ShopGotIngredient(int type, PBViewShop shop)
    {
        bool gotIngedient = false;

        // A type of zero or below means nothing is required, so this returns true.
        if (type <= 0) return true;
        
        foreach (var item in shop.ingredients)
        {
            if (item.type == type)
            {
                gotIngedient = true;
                break;
            }
        }
        return gotIngedient;
    }

    public static PBViewShopIngedient GetShopIngredient(int type, PBViewShop shop)
    {

        PBViewShopIngedient ingredient = null;
        // For such a type, GetShopIngredient returns null instead.
        if (type <= 0) return ingredient;

        foreach (var item in shop.ingredients)
        {
            if (item.type == type)
            {
                ingredient = item;
                break;
            }
        }
        return ingredient;
    }

    public static bool ShopGotEquipment(int type, PBViewShop shop)
    {
        bool gotEquipment = false;
        // As with ingredients, a type of zero or below needs no equipment.
        if (type <= 0) return true;

        foreach (var item in shop.equipments)
        {
            if (item.type == type)
            {
                gotEquipment = true;
                break;
            }
        }
        return gotEquipment;
    }

}
