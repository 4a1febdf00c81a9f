/*
 * Shop row for the company review frame. Initialize binds a shop and its owner wrapper. A click
 * tells the owner, clears every sibling row to white and then highlights this row yellow. Update
 * keeps the open/closed label in step with the shop.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public UILabel lb_Name;
    public UILabel lb_open;
    public UILabel lb_serviceTime;

    public UISprite spt_bg;

    private Shop shopData;
    private ReviewCompanyFrameWrapper owner;
    private bool bOpen;

    public void Initialize(Shop vs, ReviewCompanyFrameWrapper owner)
    {
        shopData = vs;
        lb_Name.text = shopData.Data.name;
        lb_serviceTime.text = shopData.GetServiceTimeString();
        bOpen = shopData.IsOpening;
        lb_open.text = bOpen ? "open" : "closed";
        
        this.owner = owner;
    }

    private void OnClick()
    {
        owner.SetCurrentShop(shopData);

        // 把自己和兄弟节点都 disselct，然后把自己SELECT
        foreach (Transform child in this.transform.parent)
        {
            ShopItem item = child.GetComponent<ShopItem>();
            if (item != null) item.OnDeselected();
        }

        this.OnSelected();
    }

    public void OnSelected()
    {
        spt_bg.color = Color.yellow;
    }

    public void OnDeselected()
    {
        spt_bg.color = Color.white;
    }


    void Update()
    {
        // The label is rewritten only when the opening state flips; Initialize must have run first
        // so that shopData is set.
        bool temp = shopData.IsOpening;
        if (temp != bOpen)
        {
            bOpen = temp;
            lb_open.text = bOpen ? "open" : "closed";
        }
    }
}
