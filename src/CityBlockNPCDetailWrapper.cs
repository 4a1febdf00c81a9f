/*
 * Fills an NPC detail panel from the static CityBlockNPCDetailFrame.info across five tab pages:
 * personal info, skills, bag, family and social relations, and a text log. Awake can build the
 * tabs and move the widgets onto their pages, and Start selects the first tab. After that,
 * changeType, called by a tab toggle, stores the tab index in openType and calls RefreshPage.
 * RefreshPage shows only that page and calls its builder. Each builder fills its page once per
 * component, guarded by its own flag, so later changes to info are not redrawn when tabs are
 * switched.
 */
using UnityEngine;
using System.Collections.Generic;
public class CityBlockNPCDetailWrapper : MonoBehaviour {
    public UILabel fullName;
	public UILabel gender;
	public UILabel age;
	public UILabel birthDay;
	public UILabel career;
	public UILabel looking;
	public UILabel charm;
	public UILabel disposition;
    public UILabel goodness;
	public UILabel marrage;
	public UILabel flavour;

    public roleImageNGUINew selfImg;
    public UILabel relationTypeWithPlayer;
    public UILabel relationValueWithPlayer;
    public UILabel giftTimesFromPlayerThisMonth;
    public UISlider relationBar;
    public UISprite relationSprite;

    public UISprite favoriteDishIcon;
    public UILabel favoriteDishName;
    public UISprite dislikeDishIcon;
    public UILabel dislikeDishName;

    public GameObject npcInfoPrefab;
    public float relationNPCScale = 0.2f;

    public UIGrid parents;
    public UIGrid children;
    public UIGrid spouse;
    public UIGrid friends;
    public UIGrid siblings;
    public UIGrid lovers;

    public UIGrid skillGrid;
    public GameObject skillDetailGroup;
    public UIGrid dishBySkillGrid;
    public UILabel selectedSkillName;

    public UIGrid expGrid;
    public GameObject expItemPrefab;
    /// <summary>
    /// Index of the open tab, 0 to 4, in the same order as choosetoggles, chooseSprite and
    /// tagPages; it starts at 0, so the first refresh shows the info page.
    /// </summary>
    private int openType;
    /// <summary>
    /// Tab toggles in page order; changeType finds the firing toggle's position in this list and
    /// uses it to index chooseSprite and tagPages, so the three must line up.
    /// </summary>
    public List<UIToggle> choosetoggles =  new List<UIToggle>();

    public UIGrid bagItemsGrid;
    public GameObject bagItemsPrefab;
    public UILabel lb_emptyBag;

    /// <summary>
    /// Each flag is set by its page's builder on the first run, and the builder returns early
    /// afterwards, so switching back to a tab does not rebuild or duplicate its items.
    /// </summary>
    private bool bInfoInitialized = false;
    private bool bSkillInitialized = false;
    private bool bBagInitialized = false;
    private bool bExpInitialized = false;
    private bool bRelationInitialized = false;

    /// <summary>
    /// Stays true while InitFrame assigns the starting toggle values, so the callbacks those
    /// assignments raise are dropped by changeType.
    /// </summary>
    private bool initializingToggle = true;
    public UIWidget[] tagPages;

    /// <summary>
    /// Per-tab background sprites, swapped by changeType between "ui_tab_current" for the
    /// switched-on tab and "ui_tab_common" for the switched-off one.
    /// </summary>
    public UISprite[] chooseSprite;
    void Awake()
    {
        // A blank placeholder prefab holds no tabs: the prefab's five (toggle and sprite "tab0".."tab4",
        // each calling changeType) and their pages "page0".."page4" with what each page shows are
        // made here; the empty-bag note starts hidden.
        if (choosetoggles.Count == 0)
        {
            UIUtil.MakeTabs(transform, 5, choosetoggles, out chooseSprite, out tagPages, changeType);
            // One row per page in tab order (info, skills, bag, relations, log); row i is moved
            // under tagPages[i], and skillDetailGroup is a GameObject, so its Transform is used in
            // the row.
            Component[][] content = {
                new Component[] { fullName, gender, age, birthDay, career, looking, charm, disposition, goodness, marrage, flavour, selfImg,
                    relationTypeWithPlayer, relationValueWithPlayer, giftTimesFromPlayerThisMonth, relationBar, relationSprite,
                    favoriteDishIcon, favoriteDishName, dislikeDishIcon, dislikeDishName },
                new Component[] { skillGrid, skillDetailGroup.transform, dishBySkillGrid, selectedSkillName },
                new Component[] { bagItemsGrid, lb_emptyBag },
                new Component[] { parents, children, spouse, friends, siblings, lovers },
                new Component[] { expGrid } };
            for (int i = 0; i < 5; i++)
            {
                foreach (Component c in content[i])
                    c.transform.parent = tagPages[i].transform;
            }
            lb_emptyBag.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
        InitFrame();
	}
    
    private void InitFrame()
    {
        choosetoggles[0].value = true;
        choosetoggles[1].value = false;
        choosetoggles[2].value = false;
        choosetoggles[3].value = false;
        choosetoggles[4].value = false;
        // Cleared only after all five assignments, so toggle events from here on switch pages.
        initializingToggle = false;
        // NGUI's first toggle reports its starting state once it starts, which opens its page.
        RefreshPage();
    }
    //////////////////////////////////////////////////////////////////////////
    // 切换页签
    public void changeType()
    {
        // Events raised while InitFrame sets the starting values are ignored; InitFrame calls
        // RefreshPage itself.
        if (initializingToggle)
            return;

        // UIToggle.current is the toggle whose event is firing: switching on records its index and
        // opens its page, while switching off only restores the common tab sprite.
        if (UIToggle.current.value)
        {
            int index = choosetoggles.IndexOf(UIToggle.current);
            openType = index;
            chooseSprite[index].spriteName = "ui_tab_current";
            RefreshPage();
        }
        else
        {
            int index = choosetoggles.IndexOf(UIToggle.current);
            chooseSprite[index].spriteName = "ui_tab_common";
        }
    }
    private void RefreshPage()
    {
        // Only the chosen page stays active, and then its builder runs, which does nothing if that
        // page was built before; a value outside 0..4 leaves every page as it was.
        switch (openType)
        {
            case 0:
                tagPages[0].gameObject.SetActive(true);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(false);
                InitInfo();
                break;
            case 1:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(true);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(false);
                InitSkills();
                break;
            case 2:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(true);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(false);
                InitBag();
                break;
            case 3:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(true);
                tagPages[4].gameObject.SetActive(false);
                InitRelations();
                break;
            case 4:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(true);
                InitLogList();
                break;
            default:
                break;
        }
    }
    /////////////////////////////////////////////////////////////////////////////////////////
    private void InitSkills()
    {
        // The flag is set before building, so the skill list from info.skills is created only
        // once; each ID is resolved through GDHolder.GetSkillConfig.
        if (bSkillInitialized)
            return;
        bSkillInitialized = true;
        
        // The prefab is loaded by Resources path, and each instance's SkillItem gets the skill
        // name, a "LV. n" level text and the skill ID.
        GameObject skillItemPrefab = Resources.Load("UI/SkillItem") as GameObject;
        foreach (int s in CityBlockNPCDetailFrame.info.skills)
        {
            GameObject skillItemObj = GameObject.Instantiate(skillItemPrefab);
            SkillItem skillItem = skillItemObj.GetComponent<SkillItem>();
            SkillConfig skill = App.Game.GDHolder.GetSkillConfig(s);

            skillItem.lb_Name.text = skill.name;
            skillItem.lb_level.text = "LV. " + skill.level;
            skillItem.skillID = s;
            skillItemObj.transform.parent = skillGrid.transform;
            // Setting the parent keeps the world transform, so local scale and position are reset
            // to place the item in the grid's own space.
            skillItemObj.transform.localScale = new Vector3(1, 1, 1);
            skillItemObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        // The selected-skill header starts empty until ShowSkillInfo fills it.
        selectedSkillName.text = "";
    }
    /// <summary>
    /// Rebuilds the dish list for one skill: the header gets the name and level, old dish items are
    /// removed, and one DishBySkillItem per ID in skill.dishes is added, with its "Name" child
    /// label set to the dish name.
    /// </summary>
    private void ShowSkillInfo(int skillID)
    {
        SkillConfig skill = App.Game.GDHolder.GetSkillConfig(skillID);
        Logger.Log("点击技能 "+skill.name);
        selectedSkillName.text = skill.name + " LV." + skill.level;
        if (skill.bPlayerCanLearn)
            selectedSkillName.text += "  可制作的菜品";
        for (int i = 0; i < dishBySkillGrid.transform.childCount; i++)
        {
            GameObject.Destroy(dishBySkillGrid.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so DetachChildren takes the old items
        // out of the grid now and Reposition no longer lays them out.
        dishBySkillGrid.transform.DetachChildren();
        dishBySkillGrid.Reposition();

        GameObject dishItemPrefab = Resources.Load("UI/DishBySkillItem") as GameObject;
        foreach (int s in skill.dishes)
        {
            GameObject skillItemObj = GameObject.Instantiate(dishItemPrefab);
            UILabel skillItem = skillItemObj.transform.Find("Name").GetComponent<UILabel>();
            DishConfig dish = App.Game.GDHolder.GetDishConfig(s);
            skillItem.text = dish.name;
           
            skillItemObj.transform.parent = dishBySkillGrid.transform;
            skillItemObj.transform.localScale = new Vector3(1, 1, 1);
            skillItemObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        dishBySkillGrid.Reposition();
    }
    /////////////////////////////////////////////////////////////////////////////////////////
    private void InitRelations(){
        // With no npcInfoPrefab it returns before setting the flag, so a later visit to the tab
        // tries again.
        if (npcInfoPrefab == null || bRelationInitialized == true)
            return;
        bRelationInitialized = true;
        // Father, Mother and Spouse are character objects shown when not null; children, friends,
        // lovers and siblings are ID lists resolved through World.GetCharacterByID.
        if(CityBlockNPCDetailFrame.info.Father != null)
        {
            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = parents.transform;
            // Portraits are scaled by relationNPCScale on x and y only; with the default 0.2, a
            // portrait 500 units wide in local space shows 100 wide.
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(CityBlockNPCDetailFrame.info.Father.bodyParam, CityBlockNPCDetailFrame.info.Father.gender, CityBlockNPCDetailFrame.info.Father.GetFullName());
        }

        if(CityBlockNPCDetailFrame.info.Mother != null)
        {
            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = parents.transform;
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(CityBlockNPCDetailFrame.info.Mother.bodyParam, CityBlockNPCDetailFrame.info.Mother.gender, CityBlockNPCDetailFrame.info.Mother.GetFullName());
        }

        // Each grid is laid out right after its items are added; an empty list leaves its grid
        // empty.
        parents.Reposition();

        foreach(int npcID in CityBlockNPCDetailFrame.info.children)
        {
            Sandbox.Character child = App.Game.World.GetCharacterByID(npcID);

            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = children.transform;
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(child.bodyParam, child.gender, child.GetFullName());
        }
        children.Reposition();

        if (CityBlockNPCDetailFrame.info.Spouse != null)
        {
            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = spouse.transform;
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(CityBlockNPCDetailFrame.info.Spouse.bodyParam, CityBlockNPCDetailFrame.info.Spouse.gender, CityBlockNPCDetailFrame.info.Spouse.GetFullName());
        }

        spouse.Reposition();

        foreach(int npcID in CityBlockNPCDetailFrame.info.friends)
        {
            Sandbox.Character friend = App.Game.World.GetCharacterByID(npcID);

            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = friends.transform;
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(friend.bodyParam, friend.gender, friend.GetFullName());
        }

        friends.Reposition();

        foreach(int npcID in CityBlockNPCDetailFrame.info.lovers)
        {
            Sandbox.Character oneLover = App.Game.World.GetCharacterByID(npcID);

            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = lovers.transform;
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(oneLover.bodyParam, oneLover.gender, oneLover.GetFullName());
        }
        lovers.Reposition();

        foreach(int npcID in CityBlockNPCDetailFrame.info.siblings)
        {
            Sandbox.Character sibling = App.Game.World.GetCharacterByID(npcID);

            GameObject oneNpc = GameObject.Instantiate(npcInfoPrefab) as GameObject;
            oneNpc.transform.parent = siblings.transform;
            oneNpc.transform.localScale = new Vector3(relationNPCScale, relationNPCScale, 1);

            roleImageNGUINew lPortrait = oneNpc.GetComponent<roleImageNGUINew>();
            lPortrait.SetBodyParts(sibling.bodyParam, sibling.gender, sibling.GetFullName());
        }
        siblings.Reposition();
    }
    /////////////////////////////////////////////////////////////////////////////////////////
    private void InitBag()
    {
        if (bBagInitialized)
            return;
        bBagInitialized = true;
        // Children already under the grid are removed even on the first build, with the same
        // Destroy-then-DetachChildren order as in ShowSkillInfo.
        for(int i = 0; i < bagItemsGrid.transform.childCount; i++)
        {
            GameObject.Destroy(bagItemsGrid.transform.GetChild(i).gameObject);
        }
		bagItemsGrid.transform.DetachChildren();
		bagItemsGrid.Reposition();
        
        // Keys are item IDs and values are counts, giving one BagItem per entry; with no entries,
        // the empty-bag label is shown.
        foreach(int bagItemId in CityBlockNPCDetailFrame.info.itemsInBag.Keys)
        {
            int count = CityBlockNPCDetailFrame.info.itemsInBag[bagItemId];
            AddBagItem(bagItemId, count);
        }
        if (CityBlockNPCDetailFrame.info.itemsInBag.Keys.Count == 0)
            lb_emptyBag.gameObject.SetActive(true);
        UIPanel p = NGUITools.FindInParents<UIPanel>(bagItemsGrid.gameObject);
        Vector2 size = p.GetViewSize();
        Vector4 clipRange = p.baseClipRegion;
        // A horizontal, top-pivoted grid is moved so that its first row's centre is half a cell
        // below the top of the view: with a 400-high view, 80-high cells and clip y 0, y = 200 -
        // 40 + 0 = 160.
        if (bagItemsGrid.arrangement == UIGrid.Arrangement.Horizontal && bagItemsGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 vector = bagItemsGrid.transform.localPosition;
            float num = (size.y * 0.5f - bagItemsGrid.cellHeight * 0.5f + clipRange.y);
            bagItemsGrid.transform.localPosition = new Vector3(vector.x, num, vector.z);
        }
    }
    /// <summary>
    /// Builds an entry from a PBViewBagItem through BagItem.Initialized; InitBag uses the overload
    /// below, which passes an ID and a count to BagItem.Initialize.
    /// </summary>
    private void AddBagItem(PBViewBagItem item)
    {
        GameObject obj = GameObject.Instantiate(bagItemsPrefab) as GameObject;
        obj.transform.parent = bagItemsGrid.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);
        BagItem bi = obj.GetComponent<BagItem>();
        bi.Initialized(item);
    }
    private void AddBagItem(int bagItemId, int count)
    {
        GameObject obj = GameObject.Instantiate(bagItemsPrefab) as GameObject;
        obj.transform.parent = bagItemsGrid.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);
        BagItem bi = obj.GetComponent<BagItem>();
        bi.Initialize(bagItemId, count);
    }
    /////////////////////////////////////////////////////////////////////////////////////////
    public void InitInfo()
    {
        // A null info returns before the flag is set, so the page can still be filled on a later
        // visit.
        if (CityBlockNPCDetailFrame.info == null)
            return;
        if (bInfoInitialized)
            return;
        bInfoInitialized = true;

        // The NPC's own portrait is given an empty name, while the relation portraits pass
        // GetFullName().
        selfImg.SetBodyParts(CityBlockNPCDetailFrame.info.bodyParam, CityBlockNPCDetailFrame.info.gender, "");
        fullName.text = CityBlockNPCDetailFrame.info.GetFullName();
        gender.text = CityBlockNPCDetailFrame.info.GetGenderString();
        age.text = CityBlockNPCDetailFrame.info.GetAgeString();
        birthDay.text = CityBlockNPCDetailFrame.info.GetBirthDayString();
        looking.text = CityBlockNPCDetailFrame.info.GetLookingString();
        charm.text = CityBlockNPCDetailFrame.info.GetCharmString();
        disposition.text = CityBlockNPCDetailFrame.info.GetDispositionString();
        goodness.text = CityBlockNPCDetailFrame.info.GetGoodnessString();
        marrage.text = CityBlockNPCDetailFrame.info.GetMarrageString();
        career.text = CityBlockNPCDetailFrame.info.occupation_level_name;
        flavour.text = CityBlockNPCDetailFrame.info.GetFlavourString();

        DishConfig dish;

		dish = App.Game.GDHolder.GetDishConfig(CityBlockNPCDetailFrame.info.dislikeDish);
        dislikeDishName.text = dish.name;
		// Icon sprite names are "Dish_" followed by the dish ID; for example, ID 12 gives
		// "Dish_12".
		dislikeDishIcon.spriteName = "Dish_"+CityBlockNPCDetailFrame.info.dislikeDish;
		// When the atlas has that sprite, the icon is scaled to 100 high while keeping its aspect:
		// an 80x50 sprite gives ratio 2, so 160x100, and FloorToInt drops fractions. A missing
		// sprite leaves the widget size unchanged.
		UISpriteData spriteData = (dislikeDishIcon.atlas as UIAtlas).GetSprite(dislikeDishIcon.spriteName);
		if (spriteData != null) 
		{
			float ratio = 100f/spriteData.height;
			dislikeDishIcon.width = Mathf.FloorToInt(spriteData.width*ratio);
			dislikeDishIcon.height = Mathf.FloorToInt(spriteData.height*ratio);
		}

		// The favourite dish follows the same steps as the disliked dish above.
		dish = App.Game.GDHolder.GetDishConfig(CityBlockNPCDetailFrame.info.favoriteDish);
        favoriteDishName.text = dish.name;
		favoriteDishIcon.spriteName = "Dish_"+CityBlockNPCDetailFrame.info.favoriteDish;
		spriteData = (favoriteDishIcon.atlas as UIAtlas).GetSprite(favoriteDishIcon.spriteName);
		if (spriteData != null) 
		{
			float ratio = 100f/spriteData.height;
			favoriteDishIcon.width = Mathf.FloorToInt(spriteData.width*ratio);
			favoriteDishIcon.height = Mathf.FloorToInt(spriteData.height*ratio);
		}

        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // The relation is looked up between this NPC and the viewing user's character.
        Sandbox.Relation relation = App.Game.World.GetRelationOf2Char(CityBlockNPCDetailFrame.info, user.viewUser.myCharacter);
        if(relation != null)
        {
            // Texts are wrapped in NGUI colour tags, [rrggbb] to open and [-] to close; without a
            // relation, a fixed not-met text is shown and the bar keeps its previous value.
            relationTypeWithPlayer.text = "[ff0000]" + UIUtil.GetRelationTypeString(relation.relationType) + "[-]";
            relationValueWithPlayer.text = "[ff0000]" + UIUtil.GetRelationShipString(relation.relationship) + "[-]";
            relationBar.value = CityBlockNPCDetailFrame.info.GetRelationRatio(relation.relationship);
        }else{
            relationTypeWithPlayer.text = "[333333]未结识[-]";
            relationValueWithPlayer.text = "";
        }

        // Gifts given equals the number of slots in giftGotByPlayerThisMonth minus
        // GetTimesLeftForPlayerGift(): with 3 slots and 1 left, the label shows 2/3.
        int giftsTimesFromPlayer = CityBlockNPCDetailFrame.info.giftGotByPlayerThisMonth.Length - CityBlockNPCDetailFrame.info.GetTimesLeftForPlayerGift();
        giftTimesFromPlayerThisMonth.text = "本月收到来自你的礼物:" + giftsTimesFromPlayer + "/" + CityBlockNPCDetailFrame.info.giftGotByPlayerThisMonth.Length;
    }
    
    /////////////////////////////////////////////////////////////////////////////////////////
    private void InitLogList(){
        // As in InitInfo, a null info leaves the flag unset so that the log can be built later.
        if (CityBlockNPCDetailFrame.info == null)
            return;
        if (bExpInitialized)
            return;
        bExpInitialized = true;
        for(int i = 0; i < expGrid.transform.childCount; i++)
        {
            GameObject.Destroy(expGrid.transform.GetChild(i).gameObject);
        }
		expGrid.transform.DetachChildren();
		expGrid.Reposition();
        // One label per log string, in list order; the grid is laid out once after all of them are
        // added.
        foreach(string str in CityBlockNPCDetailFrame.info.log)
        {
            AddLogItem(str);
        }
        expGrid.Reposition();
        UIPanel parent = NGUITools.FindInParents<UIPanel>(expGrid.gameObject);
        Vector2 size = parent.GetViewSize();
        // A vertical, top-pivoted grid is placed at half the view height minus 30: a 400-high view
        // gives y = 200 - 30 = 170.
        if (expGrid.arrangement == UIGrid.Arrangement.Vertical && expGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 vector = expGrid.transform.localPosition;
            float num = (size.y * 0.5f - 30);
            expGrid.transform.localPosition = new Vector3(vector.x, num, vector.z);
        }
    }
    private void AddLogItem(string str)
    {
        GameObject obj = GameObject.Instantiate(expItemPrefab) as GameObject;
        // The prefab must have a UILabel on its root object; each line is wrapped in a colour tag.
        obj.GetComponent<UILabel>().text = "[333333]"+ str +"[-]";
        obj.transform.parent = expGrid.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Sends every log string of info to Logger.LogCharacter rather than to the panel; it does
    /// nothing when info is null.
    /// </summary>
    private void ShowNPCLog()
    {
        if (CityBlockNPCDetailFrame.info == null)
            return;
        foreach(string str in CityBlockNPCDetailFrame.info.log)
        {
            Logger.LogCharacter(str);    
        }
    }
}
