/*
 * Handles touch input in build mode, mainly for camera control. Two-finger drags zoom the camera
 * by finger distance and twist it by the change in the finger line's angle, while one-finger drags
 * only track screen positions. Input is ignored while the camera changes view, orbits or is not
 * pinched back, and during a paused orbit only a touch begin passes. While bTracePlayerMode is
 * set, which it is from the start, touch begin, press and every two-finger drag or release return
 * early.
 */
using UnityEngine;

public class BuildOperationMgr : OperationMgr
{
    /// <summary>
    /// Angles of the finger line in radians from consecutive two-finger samples; both being zero
    /// means no reference angle is stored yet.
    /// </summary>
    float currentRotation = 0f;
    float oldRotation = 0f;


    const float PlacingSoundMinDuration = 0.1f;
    float lastPlacingSoundPlayTime = 0f;

    Vector2 CurrentClickPos = Vector2.zero;
    Vector2 OldClickPos = Vector2.zero;

    bool BeginMoveBuilding = true;

    bool bTracePlayerMode = true;

    bool allGroundsShowing = false;

    LogicObj curSelectedObj = null;
    LogicObj PressSelectObj = null;

    internal LogicObj CurSelectedObj
    {
        get
        {
            return curSelectedObj;
        }
    }

    bool bDragFinished = true;

    /// <summary>
    /// Horizontal drag distance, in pixels, that SwitchPage needs before it slides the main UI
    /// page.
    /// </summary>
    float fThresholdToSlidePage = 20f;

    /// <summary>
    /// Screen position where the current drag started; SwitchPage moves it to the current position
    /// after each check.
    /// </summary>
    float dragStartClickPosX = 0f;
    float dragStartClickPosY = 0f;

    /// <summary>
    /// Registers for input immediately; Release undoes the registration. The cast requires the
    /// active state to be a BuildState.
    /// </summary>
    public BuildOperationMgr()
    {
        BuildState state = (BuildState)App.Game.GameStateMgr.ActiveState;
        listener = new InputActionListener();
        listener.active = true;
        listener.callBack = this.CaptureInputAction;
        listener.prior = InputActionPrior.INPUT_OP;

        App.InputMgr.ActionMgr.RegisterListener(this.listener);
    }

    protected override void CaptureInputAction(InputAction inputAction)
    {
        NormalCamAI camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
        if(camAI.ChangeViewBegin)
            return;
        if (camAI.CameraSurroundState != NormalCamAI.SurroundState.NONE && camAI.CameraSurroundState != NormalCamAI.SurroundState.Pause)
            return;
        if (!camAI.PinchBackFlag)
            return;

        if (camAI.CameraSurroundState == NormalCamAI.SurroundState.Pause && inputAction.id != (int)InputAction.Actions.ONE_TOUCH_BEGIN)
            return;

        switch (inputAction.id)
        {
            // Clears rotation and drag tracking and resets the zoom base before picking, so a new
            // touch never continues an earlier gesture.
            case (int)InputAction.Actions.ONE_TOUCH_BEGIN:
                if (bTracePlayerMode) {
                    return;
                }
                currentRotation = oldRotation = 0;
                OldClickPos = CurrentClickPos = Vector2.zero;
                camAI.PrepareLookScale();
                IA_OnePointClick action = inputAction as IA_OnePointClick;

                // Each picker runs only if the one before it returned false.
                if (!ClickMonster(action.pos))
                    if (!SelectBuilding(action.pos))
                        if (!SelectTerrain(action.pos))
                            SelectArena(action.pos);
            
                break;

            case (int)InputAction.Actions.ONE_TOUCH_PRESS:
                if (bTracePlayerMode) {
                    return;
                }
                currentRotation = oldRotation = 0;
                OldClickPos = CurrentClickPos = Vector2.zero;
                camAI.PrepareLookScale();

                break;
            case (int)InputAction.Actions.ONE_TOUCH_DRAG:
            {
                IA_OnePointDrag dragAction = inputAction as IA_OnePointDrag;
                // The first sample only seeds the positions. The second sample also records the
                // drag start for SwitchPage, and that start holds until the next release.
                if(OldClickPos != Vector2.zero)
                {
                    if(bDragFinished)
                    {
                        bDragFinished = false;
                        dragStartClickPosX = dragAction.pos.x;
                        dragStartClickPosY = dragAction.pos.y;
                    }
                    CurrentClickPos = dragAction.pos;
                    OldClickPos = CurrentClickPos;
                }
                else
                {
                    CurrentClickPos = dragAction.pos;
                    OldClickPos = CurrentClickPos;
                }
                break;
            }

            case (int)InputAction.Actions.ONE_TOUCH_RELEASE:
                bDragFinished = true;
                break;

            case (int)InputAction.Actions.ONE_TOUCH_TAP:
                break;

            case (int)InputAction.Actions.ONE_TOUCH_FLICK:
                break;

            case (int)InputAction.Actions.ONE_TOUCH_FIXED_DELTA:
                break;

            // A second finger zeros the one-finger positions, so a later one-finger drag starts by
            // seeding.
            case (int)InputAction.Actions.TWO_TOUCHS_BEGIN:
                OldClickPos = CurrentClickPos = Vector2.zero;
                break;

            case (int)InputAction.Actions.TWO_TOUCHS_DRAG:
                {
                    if (bTracePlayerMode) {
                        return;
                    }
                    OldClickPos = CurrentClickPos = Vector2.zero;
                    IA_TwoPointDrag twoDrag = inputAction as IA_TwoPointDrag;
                    float dis = Vector2.Distance(twoDrag.pos0, twoDrag.pos1);
                    camAI.CamLookScale(dis);

                    // The angle change is wrapped into the range -180 to 180 degrees and then
                    // folded into -90 to 90, so the finger line counts as having no direction.
                    // Example: going from 170° to -170° gives -340, which wraps to 20; a flip of
                    // 180° turns the camera by 0.
                    if (currentRotation != 0 || oldRotation != 0)
                    {
                        Vector2 oldHDistance = twoDrag.pos1 - twoDrag.pos0;
                        
                        oldRotation = currentRotation;
                        currentRotation = Mathf.Atan2(oldHDistance.y, oldHDistance.x);
                        float offset = (currentRotation - oldRotation) * Mathf.Rad2Deg;
                        if (offset > 180)//大于180 旋转方向始终正
                            offset -= 360;
                        else if (offset < -180)//小于-180 旋转方向始终反
                            offset += 360;

                        if (offset > 90)//大于90 转180 方向反
                            offset -= 180;
                        else if (offset < -90)
                            offset += 180;

                        camAI.RotateCam(offset);
                    }
                    else
                    {
                        Vector2 newHDistance = twoDrag.pos1 - twoDrag.pos0;
                        // The first sample only stores the reference angle. If that angle is
                        // exactly zero (fingers level, with pos1 to the right of pos0), the next
                        // sample is treated as the first again.
                        currentRotation = Mathf.Atan2(newHDistance.y, newHDistance.x);
                    }
                }
                break;

            case (int)InputAction.Actions.TWO_TOUCHS_RELEASE:
                { 
                    if (bTracePlayerMode) {
                        return;
                    }
                    // Lifting both fingers resets the zoom base and clears rotation state, so the
                    // next twist starts from a new reference.
                    camAI.PrepareLookScale();
                    OldClickPos = CurrentClickPos = Vector2.zero;
                    currentRotation = oldRotation = 0;
                }
                break;

            case (int)InputAction.Actions.SCREEN_RESIZE:
                break;

            case (int)InputAction.Actions.TWO_TOUCHS_SMALL:
                break;

            case (int)InputAction.Actions.TWO_TOUCHS_BIG:
                break;
        }

    }

    /// <summary>
    /// Slides the main UI one page when the finger has moved more than fThresholdToSlidePage pixels
    /// horizontally from the stored start; leftward moves go to the left page. The start moves to
    /// the current position after every check. Example: start x 100 and current x 70 give -30,
    /// which passes the 20 threshold, so the left page slides in.
    /// </summary>
    void SwitchPage()
    {
        MainUIFrame mainFrame = App.Game.GUIFrameMgr.GetFrame(GUIFrameID.MainUIFrame) as MainUIFrame;
        if(mainFrame != null && mainFrame.IsActive)
        {
            float distanceX = CurrentClickPos.x - (dragStartClickPosX);
            if( Mathf.Abs(distanceX) > fThresholdToSlidePage )
            {   
                if(distanceX<0)
                {
                    mainFrame.SlideToLeftPage();
                }
                else
                {
                    mainFrame.SlideToRightPage();
                }
            }
            dragStartClickPosX = CurrentClickPos.x;
            dragStartClickPosY = CurrentClickPos.y;
        }
    }

    /// <summary>
    /// Returns false unconditionally, so a touch begin always goes on to building picking. The
    /// position-based SelectBuilding, SelectTerrain and SelectArena also return false.
    /// </summary>
    bool ClickMonster(Vector2 click)
    {
        return false;
    }

    void ExecuteMoveBuilding()
    {

    }

    /// <summary>
    /// Projects both screen points onto the terrain and moves the camera by old minus new in x and
    /// z, which is the reverse of the finger's motion over the ground.
    /// </summary>
    void ExecuteMoveCam()
    {
        Vector3 terrainPosOld = App.Game.LogicSceneMgr.GetTerrainInsect(OldClickPos);
        Vector3 terrainPosNew = App.Game.LogicSceneMgr.GetTerrainInsect(CurrentClickPos);
        Vector2 oldToNew = new Vector2(terrainPosOld.x - terrainPosNew.x, terrainPosOld.z - terrainPosNew.z);
        NormalCamAI _camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
        _camAI.CamMove(oldToNew);
    }

    public override void Release()
    {
        App.InputMgr.ActionMgr.UnRegisterListener(listener);
    }

    bool SelectArena(Vector2 click)
    {
        return false;
    }

    /// <summary>
    /// Returns true without looking at its argument.
    /// </summary>
    public bool SelectBuilding(LogicObj selectObj)
    {
        return true;
    }

    bool SelectBuilding(Vector2 click)
    {
        return false;
    }

    bool SelectTerrain(Vector2 click)
    {
        return false;
    }
}
