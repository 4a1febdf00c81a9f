/*
 * One selectable chapter entry. Init stores the id and name, a click broadcasts that id, and
 * Refresh highlights the entry only when its id matches the given selection.
 */
using UnityEngine;
/// <summary>
/// 挑战副本框中，代表章节的物品
/// </summary>
public class ChapterItem : MonoBehaviour {

	public UISprite selectedBg;
	public UILabel chapterName;

	//代表章节的id
	private int chapterId;
	
	// Use this for initialization
	void Start () {
	}
	
	public void Init(string name, int id)
	{
		chapterId = id;
		chapterName.text = name;
		// Chapter 1 starts highlighted and sends its click message at once, so a chapter is chosen
		// without user input.
		if (id == 1)
		{
			selectedBg.enabled = true;
			OnClick();
		}
		else
		{
			selectedBg.enabled = false;
		}
	}

	void OnClick()
	{
		QuickParamMsg msg = new QuickParamMsg("BtnSelectChapterMsg");
		msg._int = chapterId;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
	}

	public void Refresh(int selectedChapterId)
	{
		if (chapterId == selectedChapterId)
			selectedBg.enabled = true;
		else
			selectedBg.enabled = false;
	}
}
