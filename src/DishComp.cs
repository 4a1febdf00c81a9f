/*
 * Scene object for a Dish: it loads the dish's sprite by shop type and config id, and shows steam
 * on hot dishes. Owner must be set before Start and before InitSprite, since both read
 * Owner.Config.
 */
using UnityEngine;

public class DishComp : DraggableObj
{
    public Dish Owner
    {
        get { return owner; }
        set { owner = value; }
    }

    private Dish owner = null;

    private Transform steamVfx;

    /// <summary>
    /// Unity calls this instead of the base class's private Awake, so the base setup is repeated
    /// here.
    /// </summary>
    void Awake()
    {
        DoAwake();
    }

    void Start()
    {
        DoStart();

        CheckSteamVfx();
    }


    public override void InitSprite()
    {
        if (trans_body != null)
        {
            sprite = trans_body.GetComponent<dishImage>();
            if (sprite != null)
            {
                string shopName = BattleMgr.Instance.CurrentShop.type.ToString();
                // E.g. a shop type named A and config id 7 give "Sprites/A/Dishes/Dish_7".
                string resourcePath = "Sprites/" + shopName + "/Dishes/Dish_" + Owner.Config.id;
                sprite.Init(resourcePath);
            }
        }
    }


    /// <summary>
    /// Steam is looked up only for hot dishes, so steamVfx stays null for the rest.
    /// </summary>
    protected void CheckSteamVfx() {
        if (owner.Config.bHot)
        {
            steamVfx = gameObject.transform.Find("vfx_steam_tea");
            if (steamVfx != null)
            {
                steamVfx.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Also toggles the steam with the body, when there is steam.
    /// </summary>
    public override bool Show
    {
        get { FindBodyTransform(); return trans_body.gameObject.activeSelf; }
        set
        {
            FindBodyTransform();
            trans_body.gameObject.SetActive(value);

            if (steamVfx != null)
            {
                steamVfx.gameObject.SetActive(value);
            }
        }
    }
}
