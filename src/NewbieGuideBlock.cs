using UnityEngine;

/// <summary>
/// One step of a newbie-guide sequence (NewbieGuideMgr): the game state it runs in, the object it
/// points at, the story it tells and how it is passed (NGPassType). While active it shows the
/// guide overlay (NBGuideFrame) on its target, as soon as the game is in its state and the target
/// exists.
/// </summary>
public class NewbieGuideBlock
{
    /// <summary>
    /// The arrow of the overlay: the name or path of the object it points at, null or empty for a
    /// step without a target.
    /// </summary>
    public class Arrow
    {
        public string mNameTarget;
    }

    public int PassType;
    public string str_Comment;
    public int StateId;
    public Arrow mArrow = new Arrow();
    public int StoryGid;
    public string dragTargetName = "";

    // The objects a Drag step lets the player pick up: its target and its drop object.
    public GameObject DragStartObject;
    public GameObject DragDestObject;

    private bool bShown = false;

    /// <summary>
    /// Arguments: pass type, comment, game state id, arrow target, scenario id, an unused slot, drag
    /// drop target.
    /// </summary>
    public void SetParameters(int passType, string comment, int gameStateId, string nameTarget, int scenarioId, string unused, string dragTarget)
    {
        PassType = passType;
        str_Comment = comment;
        StateId = gameStateId;
        mArrow.mNameTarget = nameTarget;
        StoryGid = scenarioId;
        dragTargetName = (dragTarget == null) ? "" : dragTarget;
    }

    public void Start()
    {
        bShown = false;
        TryShow();
    }

    /// <summary>
    /// Every frame while the step is active: the target may belong to a frame or scene that has not
    /// appeared yet.
    /// </summary>
    public void Update()
    {
        if (!bShown)
        {
            TryShow();
        }
    }

    public void Exit()
    {
        if (bShown)
        {
            NBGuideFrame.Instance.HideUI();
            bShown = false;
        }
        DragStartObject = null;
        DragDestObject = null;
    }

    void TryShow()
    {
        GameState state = App.Game.GameStateMgr.ActiveState;
        if (state == null || state.ID != StateId)
        {
            return;
        }

        // A step without a target covers the whole screen from the UI root.
        string targetName = string.IsNullOrEmpty(mArrow.mNameTarget) ? GUIFrameMgr.UIRootName : mArrow.mNameTarget;
        GameObject target = GameObject.Find(targetName);
        if (target == null)
        {
            return;
        }

        if (PassType == (int)NGPassType.Drag)
        {
            GameObject dest = GameObject.Find(dragTargetName);
            if (dest == null)
            {
                return;
            }
            DragStartObject = target;
            DragDestObject = dest;
        }

        Logger.LogNewbieGuide("show guide step " + str_Comment + " on " + targetName);
        bShown = true;
        NBGuideFrame.Instance.ShowUI(target.transform, this);
    }
}
