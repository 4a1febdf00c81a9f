/*
 * One slot in the kitchen panel, acting as either an ingredient slot or an equipment slot. For
 * ingredient slots, RefreshUI shows the ingredient sprite at its atlas size and the count, or the
 * idle label when the ID is 0. Clicking sends the slot index under a message name chosen by slot
 * kind and marks the slot selected. During the guide in year 1, month 1, the click also advances
 * the guide. While the slot is selected, Update pulses the sprite's brightness until UnSelect
 * restores white.
 */
using UnityEngine;


public class KitchenSlotItem : MonoBehaviour
{
    public int slotId = 0; // index of selected slot

    public UISprite ingredientSprite;
    public UILabel idleLabel;
    public UILabel ingredientNameAndCount;
    public UILabel equipName;

    public bool bIngredientSlot = false;
    private bool bSelected = false;

    // to control sprite size
    public GameObject spriteGroupForLv1;
    public GameObject spriteGroupForLv2;
    public GameObject spriteGroupForLv3;

    // for shining select effect
    private int shinningSpeed = 1;
    private int shinningSign = -1;
    private float minLum = 0.7f;

	private void Awake()
	{
        // With default arguments this shows ingredient ID 0, so an ingredient slot starts in its
        // idle state.
        RefreshUI();
	}

    public void RefreshUI(int ingredientID = 0, int ingredientCount = 0)
    {
        if(bIngredientSlot)
        {
            string spriteName = "Ingredient_" + ingredientID;
            ingredientSprite.spriteName = spriteName;
            ingredientNameAndCount.text = "X" + ingredientCount.ToString();

            // Width and height are copied from the atlas entry, so the sprite draws at the size
            // stored in the atlas.
            UISpriteData data = ((UIAtlas)ingredientSprite.atlas).GetSprite(spriteName);
            ingredientSprite.width = data.width;
            ingredientSprite.height = data.height;
            // ID 0 means empty: the idle label shows and the count label hides; any other ID swaps
            // the two.
            idleLabel.enabled = (ingredientID == 0) ? true : false;
            ingredientNameAndCount.enabled = !(idleLabel.enabled);
        }

    }

    public void ResetEquipToNotBought(string name)
    {
        equipName.text = name;
        this.idleLabel.text = "可购买";
    }

    private void OnClick()
    {
        QuickParamMsg msg;

        if (bIngredientSlot)
        {
            msg = new QuickParamMsg("ClickKitchenIngredientItemMsg");
        }
        else
        {
            msg = new QuickParamMsg("ClickKitchenEquipmentItemMsg");
        }

      
        msg._int = slotId;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

        bSelected = true;

        if(App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }


    void Update()
    {
        // shining select 
        if (!bSelected)
        {
            return;
        }
        
        // Only the red channel is read back; writing it to all three channels below keeps the tint
        // grey.
        float lum = this.ingredientSprite.color.r;

        // Brightness changes by shinningSpeed per second; with sign -1 the value rises, and with
        // +1 it falls.
        lum -= Time.deltaTime * shinningSpeed * shinningSign;
      
        // At either bound the direction flips, so brightness cycles between about minLum (0.7) and
        // 1. For example, starting from white (1), the first frame goes above 1, the sign flips to
        // +1, and brightness then falls.
        if(lum >= 1 || lum <= minLum)
        {
            this.shinningSign *= -1;
        }

        Color color = new Color(lum, lum, lum);
        this.ingredientSprite.color = color;
    }

    public void UnSelect()
    {
        this.bSelected = false;

        this.ingredientSprite.color = Color.white;
    }
}
