/*
 * Runs a phone screen with two tabs: a market tab that lists goods and keeps a cart, and a friends
 * tab that lists friends and acquaintances and runs short chat and date dialogues. Toggle events
 * reach changeType, which records the tab index in openType, and RefreshPage then shows the
 * matching page. The cart contents, the cart row being edited and the chosen friend are shared
 * state on PhoneFrame.Instance, which this code reads and changes. Each SpeedUpDialog call moves a
 * dialogue one step, with chatStepId as the step counter and bChating or bDating choosing the
 * script. Start must run first, because it wires the tabs and grids that every other method uses.
 */
using System.Collections.Generic;
using UnityEngine;
using Sandbox;


public class PhoneFrameWrapper : MonoBehaviour {
	/// <summary>
	/// A toggle's position in this list is its tab index, and changeType and ActiveToggle both use
	/// that index; Start creates the two tabs only when the list is empty.
	/// </summary>
	public List<UIToggle> choosetoggles = new List<UIToggle>();
	public UISprite[] chooseSprite;
	public UILabel[] chooseLabel;
	public UIWidget[] tagPages;

	//打开方式{0:market,1:friend}
	private int openType = 0;
	
	/// <summary>
	/// While this is true, changeType returns at once. It starts true so that the toggle values set
	/// in InitFrame do not trigger a restyle or a page refresh; EnableTabChange is the other method
	/// that sets it.
	/// </summary>
	private bool initializingToggle = true;
	
	/// <summary>
	/// These two colours are applied to a tab's sprite and label by ActiveToggle and
	/// DeactiveAllToggles. This is separate from the sprite-name swap that changeType performs.
	/// </summary>
	private Color togglenormal = new Color(0.4862745f, 0.6235294f, 0.9568627f, 1);
	private Color toggledark = new Color(0.5019608f, 0.5019608f, 0.5019608f, 1);

	void Start (){
		// A blank placeholder prefab holds no tabs: the prefab's two (toggle and sprite "tab0"/"tab1"
		// calling changeType with its "Label", pages "page0"/"page1") are made here; the market
		// page's goods list and cart hold itemsGrid and cartGrid, and the cart starts hidden.
		if (choosetoggles.Count == 0) {
			UIUtil.MakeTabs(transform, 2, choosetoggles, out chooseSprite, out tagPages, changeType);
			chooseLabel = new UILabel[2];
			for (int i = 0; i < 2; i++) {
				chooseLabel[i] = transform.Find("tab" + i + "/Label").GetComponent<UILabel>();
			}
			// The goods and cart groups are placed under page 0, so hiding that page in
			// RefreshPage also hides both groups and everything in them.
			goodsGroupGo.transform.parent = tagPages[0].transform;
			cartGroupGo.transform.parent = tagPages[0].transform;
			itemsGrid.transform.parent = goodsGroupGo.transform;
			cartGrid.transform.parent = cartGroupGo.transform;
			cartGroupGo.SetActive(false);
		}
		// The friends page holds the friend list, the date's place lists their grids; the chat, its
		// three answers and the place lists start hidden.
		if (chatAnswerItems.Length == 0) {
			// Placed under page 1 for the same reason, so the friend list appears and disappears
			// with the friends page.
			friendItemsGrid.transform.parent = tagPages[1].transform;
			blocksGrid.transform.parent = blocksGroup.transform;
			buildingsGrid.transform.parent = buildingsGroup.transform;
			// Slot i holds child "answer"+i; SetChatItem later fills slot idx-1 and gives it cmdID
			// idx.
			chatAnswerItems = new InteractCmdItem[3];
			for (int i = 0; i < 3; i++)
				chatAnswerItems[i] = chatAnswerGroup.transform.Find("answer" + i).GetComponent<InteractCmdItem>();
			chatGroup.SetActive(false);
			chatAnswerGroup.SetActive(false);
			blocksGroup.SetActive(false);
			buildingsGroup.SetActive(false);
		}
		// Both calls depend on the tabs, pages and grids wired above, so they run last.
		InitFrame();
		InitMarketUI();
	}

	
	private void InitFrame(){
		// These values are set while initializingToggle is still true, so changeType ignores the
		// events they raise and does not restyle the tabs here.
		choosetoggles[0].value = true;
		choosetoggles[1].value = false;
		initializingToggle = false;
		// As in the shop browser, the starting page is opened here, which hides the other.
		RefreshPage();
	}

	public void changeType(){
		if(initializingToggle){
			return;
		}
		
		// UIToggle.current is the toggle that raised the event. A toggle switching off only gets
		// the common sprite; the toggle switching on becomes openType and redraws the page.
		if (UIToggle.current.value == false){
			int changetodark = choosetoggles.IndexOf(UIToggle.current);
			chooseSprite[changetodark].spriteName = "ui_tab_common";
		}else{
			int changetolight = choosetoggles.IndexOf(UIToggle.current);
			openType = changetolight;
			chooseSprite[changetolight].spriteName = "ui_tab_current";
			RefreshPage();
		}
	}
    /// <summary>
    /// Passing false makes changeType ignore toggle events; passing true lets them through again.
    /// </summary>
    private void EnableTabChange(bool bEnable){
    	initializingToggle = bEnable == false;
    }
    
	private void SlideToLeftPage(){
		// With openType 1, idx becomes 0 and ActiveToggle(0) runs; with openType 0, idx is -1 and
		// nothing happens.
		int idx = openType - 1;
		if(idx >= 0){
			ActiveToggle(idx);
		}
	}
	
	private void SlideToRightPage(){
		// Moves one tab to the right, but only while the new index is at most 2.
		int idx = openType + 1;
		if(idx <= 2){
			ActiveToggle(idx);
		}
	}
	
	private void ActiveToggle(int idx){
		// Every tab is dimmed first, so after this only idx carries the normal colour and openType
		// matches it.
		DeactiveAllToggles();
		choosetoggles[idx].value = true;
		chooseSprite[idx].color = togglenormal;
		chooseLabel[idx].color = togglenormal;
		openType = idx;
		RefreshPage();
	}
	
	private void DeactiveAllToggles(){
		for(int i = 0; i < 3; i++){
			choosetoggles[i].value = false;
			chooseSprite[i].color = toggledark;
			chooseLabel[i].color = toggledark;
		}
	}
	
	private void RefreshPage(){
		// openType is read as an OpenType value. A value that matches neither case leaves both
		// pages unchanged.
		switch((OpenType)openType){
			case OpenType.Market:
				tagPages[0].gameObject.SetActive(true);
				tagPages[1].gameObject.SetActive(false);

				break;
				
			case OpenType.Friend:
				tagPages[0].gameObject.SetActive(false);
				tagPages[1].gameObject.SetActive(true);

				// The friend list is built on the first visit only; on later visits InitFriendUI
				// returns at once.
				InitFriendUI();
				break;
		}
	}

	#region market
	public UIGrid itemsGrid; 
	public GameObject itemPrefab;
	
	public UILabel lb_address; 
	public UILabel lb_cart; 
	
	private void RefreshMarketPage() {
		// Grid row i is paired with IngredientGoodsItems[i]. This holds because InitMarketUI added
		// one row per goods item in that same order.
		for (int i = 0; i < itemsGrid.transform.childCount; i++) {
			var item = itemsGrid.transform.GetChild(i).gameObject.GetComponent<marketGoodsItem>();
			Market.goodsItem goods = null;
			for (int j = 0; j < PhoneFrame.Instance.purchaseItems.Count; j++) {
				// Cart entries are matched by type only. If several entries share a type, the last
				// one wins; if none matches, the row shows count 0.
				if (PhoneFrame.Instance.purchaseItems[j].type == App.Game.Market.IngredientGoodsItems[i].type)
				{
					goods = PhoneFrame.Instance.purchaseItems[j];
				}
			}
			int count = 0;
			if (goods != null) {
				count = goods.count;
			}
			item.Initialized(App.Game.Market.IngredientGoodsItems[i], count);
		}
		RefreshSummary();

		// When the cart view is open, only its rows are destroyed; cartGroupGo stays active.
		if (cartGroupGo.activeSelf) {
			ClearItemsShownInCart();
		}
	}
	
	//刷新购物车
	void RefreshSummary() {
		// For example, entries (price 5, count 2) and (price 3, count 1) give totalMoney 13 and
		// totalAmount 3.
		if (PhoneFrame.Instance.purchaseItems.Count > 0) {
			int totalMoney = 0;
			int totalAmount = 0;
			// totalCategory takes the type of the first entry. If that type is below zero, a later
			// entry can still replace it. Its ingredient config supplies the name shown.
			int totalCategory = -1;
			
			foreach (var content in PhoneFrame.Instance.purchaseItems) {
				if (totalCategory < 0) {
					totalCategory = content.type;
				}
				totalMoney += (content.price * content.count);
				totalAmount += content.count;
			}
			IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(totalCategory);
			// The NGUI colour codes show the text in dark grey and the total price in red, and
			// each [-] closes one colour.
			lb_cart.text = string.Format("{0}{1}等{2}件商品　总价{3}{4}{5}","[333333]",cfg.name,totalAmount,"[ff0000]",totalMoney,"[-][-]");
			
		} else {
			lb_cart.text = "[333333]您还没有挑选想买的物品[-]";
		}
		RefreshAddress();
	}
	
	void RefreshAddress() {
		// The active game state must be a BuildState. Otherwise the as cast yields null and
		// reading currentShop throws.
		PBViewShop shop = (App.Game.GameStateMgr.ActiveState as BuildState).currentShop;
		lb_address.text = "[333333]配送至 " + shop.name+" 街区"+shop.blockID + "[-]";
	}
	
	void InitMarketUI() {
		lb_cart.text = "[333333]您还没有挑选想买的物品[-]";
		RefreshAddress();
		
		// Adds one row per goods item, each with count 0, to match the empty-cart text set above.
		foreach (Market.goodsItem item in App.Game.Market.IngredientGoodsItems) {
			AddItem(item);
		}
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(itemsGrid.gameObject);
		Vector2 panelSize = uiPanel.GetViewSize();
		Vector4 panelClipReg = uiPanel.baseClipRegion;
		// For a horizontal, top-pivoted grid, the first row is moved to the top of the view. For
		// example, a view height of 600, cellHeight 100 and clip centre y 0 give 300 - 50 + 0 =
		// 250.
		if (itemsGrid.arrangement == UIGrid.Arrangement.Horizontal && itemsGrid.pivot == UIWidget.Pivot.Top) {
			Vector3 startPosition = itemsGrid.transform.localPosition;
			
			float topPosY = panelSize.y * 0.5f - itemsGrid.cellHeight * 0.5f + panelClipReg.y;
			
			itemsGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
		}
	}
	
	void AddItem(Market.goodsItem item) {
		GameObject newItem = Instantiate(itemPrefab) as GameObject;
		newItem.transform.parent = itemsGrid.transform;
		// Setting transform.parent keeps world scale, so the local scale is reset to 1 to give the
		// prefab its own size under the grid.
		newItem.transform.localScale = new Vector3(1, 1, 1);
		
		newItem.GetComponent<marketGoodsItem>().Initialized(item, 0);
	}
    #endregion
    
    #region Cart
    public GameObject cartItemPrefab;
    public GameObject cartGroupGo;
    public GameObject goodsGroupGo;
    public UIGrid cartGrid;

    private void ClearItemsShownInCart() {
    	// Children are collected before detaching, because after DetachChildren they can no longer
    	// be reached through the grid.
    	List<GameObject> listCachedCartItem = new List<GameObject>();
    	for(int i= 0; i < cartGrid.transform.childCount; i++) {
    		var content = cartGrid.transform.GetChild(i).gameObject;
    		listCachedCartItem.Add(content);
    	}

    	// Destroy only takes effect at the end of the frame. Detaching first empties the grid
    	// right away, so a later Reposition or child search in the same frame does not see these
    	// rows.
    	cartGrid.transform.DetachChildren();

    	for(int i= 0; i < listCachedCartItem.Count; i++) {
    		Logger.Log("destroy "+listCachedCartItem[i].name);
    		Destroy(listCachedCartItem[i]);
    	}
    	listCachedCartItem.Clear();
    }


    private void ShowCart() {
		// Each call flips between the two views. Closing the cart destroys its rows, and opening
		// it builds fresh rows from purchaseItems.
		if (!cartGroupGo.activeSelf) {
			cartGroupGo.SetActive(true);
			goodsGroupGo.SetActive(false);
		}
		else {
			ClearItemsShownInCart();
			cartGroupGo.SetActive(false);
			goodsGroupGo.SetActive(true);
			
			return;
		}
		
		// Creates one CartItem row per cart entry, in purchaseItems order.
		foreach (Market.goodsItem goods in PhoneFrame.Instance.purchaseItems) {
			GameObject newItem = Instantiate(cartItemPrefab) as GameObject;
			newItem.transform.parent = cartGrid.transform;
			newItem.transform.localScale = new Vector3(1, 1, 1);
			newItem.transform.localPosition = new Vector3(0, 0, 0);
			newItem.GetComponent<CartItem>().Initialized(goods);
		}
		
		// The grid is laid out first and then aligned to the top. Unlike InitMarketUI, this
		// alignment is not conditioned on the grid's arrangement or pivot.
		cartGrid.Reposition();
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(cartGrid.gameObject);
		Vector2 panelSize = uiPanel.GetViewSize();
		Vector4 panelClipReg = uiPanel.baseClipRegion;
		{
			Vector3 startPosition = cartGrid.transform.localPosition;
			
			// For example, a view height of 400, cellHeight 80 and clip centre y 10 give 200 - 40
			// + 10 = 170.
			float topPosY = panelSize.y * 0.5f - cartGrid.cellHeight * 0.5f + panelClipReg.y;
			
			cartGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
		}
	}
	
	private void AddCartItemCount () {
		Logger.Log("AddCartItemCount");
		// The count is raised first and then checked against stock. With stock 5 and count 5, the
		// count becomes 6, which is over 5, so a toast is shown and the count drops back to 5.
		PhoneFrame.Instance.itemInCartToModify.count++;
		foreach (var cached in App.Game.Market.IngredientGoodsItems) {
			// A stock entry must match on category, type and level. When no entry matches, no
			// limit applies.
			if (cached.category == PhoneFrame.Instance.itemInCartToModify.category && cached.type == PhoneFrame.Instance.itemInCartToModify.type && cached.level == PhoneFrame.Instance.itemInCartToModify.level) {
				if (PhoneFrame.Instance.itemInCartToModify.count > cached.count) {
					UIUtil.ShowToast("抱歉，目前只有"+cached.count+"个库存");
					PhoneFrame.Instance.itemInCartToModify.count--;
					return;
				}
			}
		}
			
		// The row is found by reference equality with the edited entry, and only that row is
		// redrawn.
		for (int i = 0; i < cartGrid.transform.childCount; i++) {
			CartItem item = cartGrid.transform.GetChild(i).GetComponent<CartItem>();
			if (item.item == PhoneFrame.Instance.itemInCartToModify) {
				item.Initialized(PhoneFrame.Instance.itemInCartToModify);
				break;
			}
		}
		RefreshSummary() ;
	}
	
	private void MinusCartItem () {
		Logger.Log("MinusCartItem");
		// Lowering from 1 gives 0 and everything refreshes; lowering from 0 gives -1, which is
		// reset to 0 and returns with no redraw. A count of 0 leaves the entry in the cart.
		PhoneFrame.Instance.itemInCartToModify.count--;
		if (PhoneFrame.Instance.itemInCartToModify.count < 0) {
			PhoneFrame.Instance.itemInCartToModify.count = 0;
			return;
		}
		for (int i = 0; i < cartGrid.transform.childCount; i++) {
			CartItem item = cartGrid.transform.GetChild(i).GetComponent<CartItem>();
			if (item.item == PhoneFrame.Instance.itemInCartToModify) {
				item.Initialized(PhoneFrame.Instance.itemInCartToModify);
				break;
			}
		}
		RefreshSummary() ;
	}
	
	private void RemoveCartItem () {
		Logger.Log("RemoveCartItem");
		GameObject destoryObject = null;
		// Finds the row whose item is the same object as itemInCartToModify.
		for (int i = 0; i < cartGrid.transform.childCount; i++) {
			Transform itemTf = cartGrid.transform.GetChild(i);
			CartItem item = itemTf.GetComponent<CartItem>();
			if (item.item == PhoneFrame.Instance.itemInCartToModify) {
				destoryObject = itemTf.gameObject;
				break;
			}
		}
		if (destoryObject != null) {
			// The row is detached before Destroy, which waits until the end of the frame, so the
			// Reposition below lays out the grid without it.
			destoryObject.transform.parent = null;
			Destroy(destoryObject);
		}
		
		// The entry is removed from the shared cart by reference; if it is not there, the list is
		// left unchanged.
		PhoneFrame.Instance.purchaseItems.Remove(PhoneFrame.Instance.itemInCartToModify);
		cartGrid.Reposition();
		RefreshSummary();
	}

    #endregion
    
	#region friend

	public UIGrid friendItemsGrid; 
	public GameObject friendItemPrefab;
	
	private bool friendUIInitialized = false;
	
	/// <summary>
	/// Runs once per wrapper. friendUIInitialized is set only at the end, after the rows are built
	/// and laid out.
	/// </summary>
	private void InitFriendUI() {
		if (friendUIInitialized) {
			return;
		}
		DataSysUser playerData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		
		// Friends are added first, then acquaintances, so a character found in both lists gets two
		// rows.
		foreach (var friendId in playerData.viewUser.myCharacter.friends) {
			var friend = App.Game.World.GetCharacterByID(friendId);
			AddFriendItem(friend);
		}
		
		foreach (var acqId in playerData.viewUser.myCharacter.acquaintances) {
			var acq = App.Game.World.GetCharacterByID(acqId);
			AddFriendItem(acq);
		}
		
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(friendItemsGrid.gameObject);
		Vector2 panelSize = uiPanel.GetViewSize();
		// A fixed height of 120 stands in for the grid's cell height. For example, a view height
		// of 600 gives a top position of 300 - 60 = 240.
		const float wrapperHeight = 120.0f;
		if (friendItemsGrid.arrangement == UIGrid.Arrangement.Vertical && friendItemsGrid.pivot == UIWidget.Pivot.Top) {
			Vector3 startPosition = friendItemsGrid.transform.localPosition;
			
			float topPosY = panelSize.y * 0.5f - wrapperHeight * 0.5f;
			
			friendItemsGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
		}
		
		friendItemsGrid.Reposition();
		
		friendUIInitialized = true;
	}

	private void AddFriendItem(Sandbox.Character c) {
		GameObject newItem = Instantiate(friendItemPrefab) as GameObject;
		newItem.transform.parent = friendItemsGrid.transform;
		newItem.transform.localScale = new Vector3(1, 1, 1);
		newItem.transform.localPosition = Vector3.zero;
		newItem.GetComponent<FriendItem>().Init(c);
	}
	#endregion
	
    #region friend_chat
    public GameObject chatGroup;
    public UILabel lb_chat_friendName;
    public GameObject chatItemPrefab; 
	public UIGrid chatItemsGrid;
	
	public InteractCmdItem[] chatAnswerItems; 
	public GameObject chatAnswerGroup;
	public GameObject chatCloseBtn;
	
	/// <summary>
	/// bChating and bDating choose which script SpeedUpDialog advances and which handler DoAnswer
	/// calls.
	/// </summary>
	private bool bChating = false;
	/// <summary>
	/// Holds every bubble made by AddChatItem, so that StartChat and StartDating can destroy the
	/// previous dialogue.
	/// </summary>
	private List<Transform> chatTranstList = new List<Transform>();
	
	private ChatQuizConfig chatQuizCfg = null;
	
	/// <summary>
	/// In a chat: 0 greeting, 1 quiz shown, 2 answers offered, 3 answer given, 4 feedback shown. In
	/// a date: 0 request, 1 accepted, 2 picking a block, 3 picking a building, 4 place stated, 5
	/// confirmed.
	/// </summary>
	private int chatStepId = -1;
	private int chosenAnswerId = 0;
	/// <summary>
	/// Filled by DoResultForChatWithPlayer. Its sign picks the toast shown when the chat ends.
	/// </summary>
	private float chatResultCoef = 0;
	
	
	private void CloseChat() {
		chatGroup.SetActive(false);
	}
	
	private void OpenChat() {
		chatGroup.SetActive(true);
		lb_chat_friendName.text = "[333333]与 " + PhoneFrame.Instance.selectedFriend.GetFullName() + " 聊天[-]";
		StartChat();
	}
	
	private void StartChat() {
		DataSysUser playerData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		
		//将队列掏空
		chatItemsGrid.transform.DetachChildren();

		foreach (var trans in chatTranstList ) {
			Destroy(trans.gameObject);
		}
		chatTranstList.Clear();
		
		// Player lines pass bLeft false and friend lines pass true.
		AddChatItem(playerData.viewUser.myCharacter, "你好", false);
		chatStepId = 0;
		//开启聊天模式
		bChating = true;
		chatItemsGrid.Reposition();
		chatCloseBtn.SetActive(false);
		
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(chatItemsGrid.gameObject);
		Vector2 panelSize = uiPanel.GetViewSize();
		if (chatItemsGrid.arrangement == UIGrid.Arrangement.Vertical && chatItemsGrid.pivot == UIWidget.Pivot.Top) {
			Vector3 startPosition = chatItemsGrid.transform.localPosition;
			
			// A fixed offset of 100 is used here, so a view height of 600 puts the grid at y 200.
			float topPosY = panelSize.y * 0.5f - 100;
			
			chatItemsGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
		}
	}
	
	private void AddChatItem(Sandbox.Character c, string content, bool bLeft) {
		GameObject newItem = Instantiate(chatItemPrefab) as GameObject;
		newItem.transform.parent = chatItemsGrid.transform;
		newItem.transform.localScale = new Vector3(1, 1, 1);
		newItem.transform.localPosition = Vector3.zero;
		
		FirendChatItem friend = newItem.GetComponent<FirendChatItem>();
		
		friend.Init(c, content, bLeft);
		
		chatTranstList.Add(newItem.transform);
	}
	
	private void ShowChatQuiz() {
		chatQuizCfg = App.Game.GDHolder.GetRandomChatQuiz();
		// When no quiz is returned, the step stays at 0, so the next SpeedUpDialog tries again.
		if (chatQuizCfg != null) {
			AddChatItem(PhoneFrame.Instance.selectedFriend, chatQuizCfg.quizText, true);
			chatStepId++;
			chatItemsGrid.Reposition();
			Logger.Log(""+chatStepId);
		}
	}
	
	/// <summary>
	/// answerId is the cmdID of the picked item. The chat handler runs when bChating is set, then
	/// the date handler when bDating is set.
	/// </summary>
	private void DoAnswer(int answerId) {
		Logger.Log("处理答案反馈: "+answerId);
		HideChatAnswers();
		if (bChating) {
			DoAnswerForChat(answerId);
		}
		if (bDating) {
			DoAnswerForDate(answerId);
		}
	}

	private void DoAnswerForChat(int answerId) {
		DataSysUser playerData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		string content = "";
		// Ids 1 to 3 map to answer1 to answer3; any other id gives an empty bubble. The step moves
		// from 2 to 3.
		if (answerId == 1) {
			content = chatQuizCfg.answer1;
		}
		else if (answerId == 2) {
			content = chatQuizCfg.answer2;
		}
		else if (answerId == 3) {
			content = chatQuizCfg.answer3;
		}
		
		AddChatItem(playerData.viewUser.myCharacter, content, false);
		chatStepId++;
		chatItemsGrid.Reposition();
		
		// Kept for ShowNPCFeedbackForPlayerAnswer, which passes it to the friend.
		chosenAnswerId = answerId;
		Logger.Log(""+chatStepId);
	}
	
	//NPC对玩家选择的回复意见，并算出喜好度的变化系数
	private void ShowNPCFeedbackForPlayerAnswer() {
		string content = "";
		// If the call returns false, no bubble is added and the step stays at 3, so the next
		// SpeedUpDialog calls this again.
		bool bRet = PhoneFrame.Instance.selectedFriend.DoResultForChatWithPlayer(chatQuizCfg, chosenAnswerId, out content, out chatResultCoef);
		if (bRet) {
			AddChatItem(PhoneFrame.Instance.selectedFriend, content, true);
			chatStepId++;
			chatItemsGrid.Reposition();
		}
		else {
			Logger.LogError("出错！");
		}
	}
    #endregion

	private void SpeedUpDialog() {
		// While the answer choices are visible, taps do not advance the dialogue; only DoAnswer
		// moves it on.
		if (chatAnswerGroup.activeSelf) {
			return;
		}
		if (bChating) {
			if (chatStepId == 0) {
				//进入回答问题环节
				ShowChatQuiz();
			}
			else if (chatStepId == 1) {
				//显示可选择的答案
				ShowChatAnswers();
			}
			else if (chatStepId == 3) {
				//显示NPC对玩家选择的答案所做出的反馈
				ShowNPCFeedbackForPlayerAnswer();
			}
			else { 
				//对话结束
				bChating = false;
				if (chatResultCoef > 0) {
					UIUtil.ShowToast("友好度增加了");
				}
				else if (chatResultCoef < 0) {
					UIUtil.ShowToast("友好度降低了");
				}
				else {
					UIUtil.ShowToast("友好度没有变化");
				}
				
				lb_chat_friendName.text = "[333333]与 " + PhoneFrame.Instance.selectedFriend.GetFullName() + " 聊天 (已结束)[-]";
				chatCloseBtn.SetActive(true);
			}
		}
		else if (bDating) {
			// Steps 2 and 3 have no branch here, so during the block and building picks a tap does
			// nothing until DoAnswer runs.
			if (chatStepId == 0) {
				ShowWantDating();
			}
			else if (chatStepId == 1) {
				ShowDatingBlocks();
			}
			else if (chatStepId == 4) {
				ShowDatingConfirm();
			}
		}
	}
	
	//------------------------choose answer -------------------------
    
    private void ShowChatAnswers () {
    	chatAnswerGroup.SetActive(true);
		UIUtil.DoTweenScale(chatAnswerGroup, 1.5f, 1.0f, 0.2f, 0.1f, 1.0f);
		SetChatItem(chatQuizCfg.answer1, 1);
		SetChatItem(chatQuizCfg.answer2, 2);
		SetChatItem(chatQuizCfg.answer3, 3);
		// Moves the step from 1 to 2, where SpeedUpDialog stops until an answer arrives.
		chatStepId++;
		Logger.Log(""+chatStepId);
    }
    
    private void HideChatAnswers() {
    	chatAnswerGroup.SetActive(false);
    }
    
    private void SetChatItem(string txt, int idx) {
    	// idx counts from 1: answer 1 fills slot 0 and comes back through DoAnswer as cmdID 1.
    	InteractCmdItem item = chatAnswerItems[idx-1];
    	
    	item.cmdName.text = txt;
    	item.cmdID = idx;
		item.bChatAnswer = true;
	}
	
	#region date
	private bool bDating = false;
	
	/// <summary>
	/// An index into the blockList of city 0, taken from the picked block's cmdID.
	/// </summary>
	private int chosenDatingBlockId = 0;

	/// <summary>
	/// An index into that block's full buildings list, taken from the picked building's cmdID.
	/// </summary>
	private int chosenDatingBuildingId = 0;
	
	private void OpenDate() {
		chatGroup.SetActive(true);
		lb_chat_friendName.text = "[333333]与 " + PhoneFrame.Instance.selectedFriend.GetFullName() + " 相约[-]";
		StartDating();
	}
	
	private void StartDating() {
		DataSysUser playerData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		
		//将队列掏空
		chatItemsGrid.transform.DetachChildren();

		foreach (var trans in chatTranstList ) {
			Destroy(trans.gameObject);
		}
		chatTranstList.Clear();
		
		AddChatItem(playerData.viewUser.myCharacter, "今天有空么? 见个面吧", false);
		chatStepId = 0;
		// Only bDating is set here; bChating is left as it was.
		bDating = true;
		chatItemsGrid.Reposition();
		chatCloseBtn.SetActive(false);
		
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(chatItemsGrid.gameObject);
		Vector2 panelSize = uiPanel.GetViewSize();
		if (chatItemsGrid.arrangement == UIGrid.Arrangement.Vertical && chatItemsGrid.pivot == UIWidget.Pivot.Top) {
			Vector3 startPosition = chatItemsGrid.transform.localPosition;
			
			float topPosY = panelSize.y * 0.5f - 100;
			
			chatItemsGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
		}
	}
	
	private void ShowWantDating() {
		// When Dice is true, the friend agrees and the step moves to 1. Otherwise the date ends
		// with bDating false and the step left at 0.
		if (World.Dice(90)) {
			AddChatItem(PhoneFrame.Instance.selectedFriend, "好啊，在哪里见面?", true);
			chatItemsGrid.Reposition();
			chatStepId++;
		}
		else {
			AddChatItem(PhoneFrame.Instance.selectedFriend, "不好意思，今天有其他安排了", true);
			chatItemsGrid.Reposition();
			lb_chat_friendName.text = "[333333]与 " + PhoneFrame.Instance.selectedFriend.GetFullName() + " 相约 (已结束)[-]";
			UIUtil.ShowToast("聊天已经结束");
			chatCloseBtn.SetActive(true);
			
			bDating = false;
		}
		
		chatItemsGrid.Reposition();
		Logger.Log(""+chatStepId);
	}
	
	private void ShowDatingConfirm() {
		AddChatItem(PhoneFrame.Instance.selectedFriend, "ok，不见不散", true);
		chatItemsGrid.Reposition();
		chatStepId++;
		lb_chat_friendName.text = "[333333]与 " + PhoneFrame.Instance.selectedFriend.GetFullName() + " 相约 (已结束)[-]";
		UIUtil.ShowToast("聊天已经结束");
		chatCloseBtn.SetActive(true);
		bDating = false;
		
		// The stored block ID is one more than the list index, so picking the first block (index
		// 0) stores blockID 1.
		PhoneFrame.Instance.selectedFriend.currentLocation.blockID = chosenDatingBlockId+1;
		PhoneFrame.Instance.selectedFriend.currentLocation.buildingID = chosenDatingBuildingId;
		PhoneFrame.Instance.selectedFriend.currentCmd = null;
		PhoneFrame.Instance.selectedFriend.currentCmdObjective = null;
		
		// If the friend is already waiting on a date, that earlier partner's waiting flag is
		// cleared, so only the new date stays pending for the friend.
		if (PhoneFrame.Instance.selectedFriend.bWaitForDatingCompleted) {
			Sandbox.Character dateWithSomeoneOld = App.Game.World.GetCharacterByID(PhoneFrame.Instance.selectedFriend.datingCharacterId);
			if (dateWithSomeoneOld != null) {
				dateWithSomeoneOld.bWaitForDatingCompleted = false;
			}
		}
		
		//记录双方的约会对象与约会日期
		DataSysUser playerData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		
		// Both sides record each other as partner and store the current world day, month and year.
		PhoneFrame.Instance.selectedFriend.bWaitForDatingCompleted = true;
		PhoneFrame.Instance.selectedFriend.datingCharacterId = playerData.viewUser.myCharacter.characterID;
		PhoneFrame.Instance.selectedFriend.datingDay = App.Game.World.Day;
		PhoneFrame.Instance.selectedFriend.datingMonth = App.Game.World.Month;
		PhoneFrame.Instance.selectedFriend.datingYear = App.Game.World.Year;
		playerData.viewUser.myCharacter.bWaitForDatingCompleted = true;
		playerData.viewUser.myCharacter.datingCharacterId = PhoneFrame.Instance.selectedFriend.characterID;
		playerData.viewUser.myCharacter.datingDay = App.Game.World.Day;
		playerData.viewUser.myCharacter.datingMonth = App.Game.World.Month;
		playerData.viewUser.myCharacter.datingYear = App.Game.World.Year;

		Logger.LogYellow(string.Format("{0}{1} 相约在街区{2}建筑{3}",
			PhoneFrame.Instance.selectedFriend.GetFullName(),
			PhoneFrame.Instance.selectedFriend.characterID,
			PhoneFrame.Instance.selectedFriend.currentLocation.blockID,
			chosenDatingBuildingId));
	}
	#endregion
	
	//------------------------choose place -------------------------
	
    public GameObject blocksGroup;
    public GameObject buildingsGroup;
    public UIGrid blocksGrid;
	public UIGrid buildingsGrid;
	public GameObject mapItemPrefab;
	
	private void ShowDatingBlocks() {
    	blocksGroup.SetActive(true);
		UIUtil.DoTweenScale(chatAnswerGroup, 1.5f, 1.0f, 0.2f, 0.1f, 1.0f);

		// The block list is built on the first date only; on later dates the existing rows are
		// shown again.
		if (blocksGrid.transform.childCount == 0) {
			var city = App.Game.World.GetCityByID(0);
			for (int i = 0; i < city.blockList.Count; i++) {
				var block = city.blockList[i];
				AddtDatingBlockOption(block.blockName, i);
			}
			
			blocksGrid.Reposition();
			UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(blocksGrid.gameObject);
			Vector2 panelSize = uiPanel.GetViewSize();
			if (blocksGrid.arrangement == UIGrid.Arrangement.Vertical && blocksGrid.pivot == UIWidget.Pivot.Top) {
				Vector3 startPosition = blocksGrid.transform.localPosition;
			
				float topPosY = panelSize.y * 0.5f - 100;
			
				blocksGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
			}
			
		}
		// Moves the step from 1 to 2, which DoAnswerForDate reads as a block pick.
		chatStepId++;
		Logger.Log(""+chatStepId);
    }
    
	private void ShowDatingBuildings() {
    	buildingsGroup.SetActive(true);
		UIUtil.DoTweenScale(chatAnswerGroup, 1.5f, 1.0f, 0.2f, 0.1f, 1.0f);

		// The options of an earlier date are cleared, so they are built from the block chosen now.
		for (int i = 0; i < buildingsGrid.transform.childCount; i++) {
			Destroy(buildingsGrid.transform.GetChild(i).gameObject);
		}
		buildingsGrid.transform.DetachChildren();
		if (buildingsGrid.transform.childCount == 0) {
			Sandbox.CityBlock currentBlock = App.Game.World.GetCityByID(0).blockList[chosenDatingBlockId];
			for (int i = 0; i < currentBlock.buildings.Count; i++) {
				var building = currentBlock.buildings[i];
				// Only dating buildings get a row, but each row's cmdID is its index i in the full
				// list. For example, with buildings shop, cafe and park where only cafe qualifies,
				// there is one row with cmdID 1, and that value indexes blockCfg.buildings
				// directly.
				if (CityBuilding.IsDatingBuilding(building.buildingType)) {
					AddtDatingBuildingOption(building.name, i);
				}
			}
			
			buildingsGrid.Reposition();
			UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(buildingsGrid.gameObject);
			Vector2 panelSize = uiPanel.GetViewSize();
			if (buildingsGrid.arrangement == UIGrid.Arrangement.Vertical && buildingsGrid.pivot == UIWidget.Pivot.Top) {
				Vector3 startPosition = buildingsGrid.transform.localPosition;
			
				float topPosY = panelSize.y * 0.5f - 100;
			
				buildingsGrid.transform.localPosition = new Vector3(startPosition.x, topPosY, startPosition.z);
			}
		}
		chatStepId++;
		Logger.Log(""+chatStepId);
    }
    
    private void DoAnswerForDate(int answerId) {
    	// Step 2 means a block was picked. ShowDatingBuildings raises the step to 3, so the next
    	// pick takes the else branch.
    	if (chatStepId == 2) {
    		chosenDatingBlockId = answerId;
    		ShowDatingBuildings();
    		blocksGroup.SetActive(false);
    	}
    	else {
    		buildingsGroup.SetActive(false);
    		// The building pick moves the step from 3 to 4, so the next SpeedUpDialog calls
    		// ShowDatingConfirm.
    		chosenDatingBuildingId = answerId;
    		
    		DataSysUser playerData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
			var blockCfg = App.Game.World.GetCityByID(0).blockList[chosenDatingBlockId];
			var building = blockCfg.buildings[chosenDatingBuildingId];
    		string content = "就去" + GameConfig.highLightColorCode + blockCfg.blockName+"的"+building.name + "[-]吧";
			
			AddChatItem(playerData.viewUser.myCharacter, content, false);
			chatItemsGrid.Reposition();
			chatStepId++;
			chatItemsGrid.Reposition();
				
			chosenAnswerId = answerId;
			// The user's date flag and text are set when the place is named, before
			// ShowDatingConfirm runs.
			playerData.viewUser.bDatingWithSomeone = true;
			playerData.viewUser.datingInfoStr = PhoneFrame.Instance.selectedFriend.GetFullName() + "约好在"+blockCfg.blockName+"的"+building.name;
			Logger.Log(""+chatStepId);
		}
	}
	
	private void AddtDatingBlockOption(string txt, int idx) {
		GameObject newItem = Instantiate(mapItemPrefab) as GameObject;
		newItem.transform.parent = blocksGrid.transform;
		newItem.transform.localScale = new Vector3(1, 1, 1);
		newItem.transform.localPosition = Vector3.zero;
		
		var mapItem = newItem.GetComponent<InteractCmdItem>();
    	
    	mapItem.cmdName.text = txt;
    	// The block's list index becomes the cmdID and comes back to DoAnswerForDate as answerId.
    	mapItem.cmdID = idx;
		mapItem.bChatAnswer = true;
    }
    
    
	private void AddtDatingBuildingOption(string txt, int idx) {
		GameObject newItem = Instantiate(mapItemPrefab) as GameObject;
		newItem.transform.parent = buildingsGrid.transform;
		newItem.transform.localScale = new Vector3(1, 1, 1);
		newItem.transform.localPosition = Vector3.zero;
		
		var mapItem = newItem.GetComponent<InteractCmdItem>();
    	
    	mapItem.cmdName.text = txt;
    	mapItem.cmdID = idx;
		mapItem.bChatAnswer = true;
    }
    
    private void PendingDoNextNBStep() {
    	// Invoke finds DoNextNBStep by its string name after a one-second delay, so renaming that
    	// method breaks this call without any compile error.
    	Invoke("DoNextNBStep", 1f);
    }
    
    private void DoNextNBStep() {
    	App.Game.NewbieGuideMgr.NextStep();
    }
}
