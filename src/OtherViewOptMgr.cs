/*
 * Controls the camera from touch input. One-finger drags pan across the terrain. Two-finger drags
 * zoom by finger distance and rotate by the signed angle between successive finger lines. Unlike
 * the battle and build managers, it does no camera-state or UI gating. Each touch begin or release
 * resets the zoom base and clears the gesture state.
 */
using UnityEngine;

class OtherViewOptMgr : OperationMgr
{
    Vector2 CurrentClickPos = Vector2.zero;
    Vector2 OldClickPos = Vector2.zero;
    Vector2 camMoveSpeed = Vector2.zero;
    /// <summary>
    /// Finger-line vectors of the previous and current two-finger samples; CurrentRotate being zero
    /// means no reference line is stored.
    /// </summary>
    Vector2 OldRotate = Vector2.zero;
    Vector2 CurrentRotate = Vector2.zero;

    public OtherViewOptMgr()
    {
        listener = new InputActionListener();
        listener.active = true;
        listener.callBack = this.CaptureInputAction;
        listener.prior = InputActionPrior.INPUT_OP;

        App.InputMgr.ActionMgr.RegisterListener(this.listener);
    }

    protected override void CaptureInputAction(InputAction inputAction)
    {
        switch (inputAction.id)
        {
            case (int)InputAction.Actions.ONE_TOUCH_BEGIN:
            {
                NormalCamAI _camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
                _camAI.PrepareLookScale();
                CurrentRotate = Vector2.zero;
                ExecuteSelect();
                break;
            }
            case (int)InputAction.Actions.ONE_TOUCH_PRESS:

                break;
            case (int)InputAction.Actions.ONE_TOUCH_DRAG:
            {
                IA_OnePointDrag action = inputAction as IA_OnePointDrag;
                // The first sample sets both positions equal, so the pan below moves by zero.
                // Later samples shift current into old before taking the new position.
                if(OldClickPos != Vector2.zero)
                {
                    OldClickPos = CurrentClickPos;
                    CurrentClickPos = action.pos;
                }
                else
                {
                    CurrentClickPos = action.pos;
                    OldClickPos = CurrentClickPos;
                }
                ExecuteMoveCam();
                break;

            }
            case (int)InputAction.Actions.ONE_TOUCH_RELEASE:
            {
                // Release zeros both positions so the next drag seeds again.
                camMoveSpeed = CurrentClickPos - OldClickPos;
                OldClickPos = CurrentClickPos = Vector2.zero;
                NormalCamAI _camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
                _camAI.PrepareLookScale();
                OldRotate = CurrentRotate = Vector2.zero;
                break;
            }
            case (int)InputAction.Actions.ONE_TOUCH_TAP:
            {
                break;
            }
            case (int)InputAction.Actions.ONE_TOUCH_FLICK:
            {
                
                break;
            }
            case (int)InputAction.Actions.ONE_TOUCH_FIXED_DELTA:
            {
                
                break;
            }
            case (int)InputAction.Actions.TWO_TOUCHS_DRAG:
            {
                NormalCamAI _camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
                IA_TwoPointDrag twoDrag = inputAction as IA_TwoPointDrag;

                float dis = Vector2.Distance(twoDrag.pos0, twoDrag.pos1);
                _camAI.CamLookScale(dis);
                
                // The first two-finger sample only stores the reference line, so rotation starts
                // on the second sample; zoom applies from the first.
                if (CurrentRotate == Vector2.zero)
                {
                    CurrentRotate = twoDrag.pos1 - twoDrag.pos0;
                    break;
                }
                else
                {
                    OldRotate = CurrentRotate;
                    CurrentRotate = twoDrag.pos1 - twoDrag.pos0;
                    

                    // Example: old (1,0) and new (0,1) give an angle of 90 and a z of 1, so the
                    // camera turns by 90; with the order reversed it turns by -90. Parallel lines
                    // give a z of 0 and take the else branch.
                    float angle = Vector2.Angle(OldRotate, CurrentRotate);//夹角，无正负
                    float dir = Vector3.Cross(new Vector3(OldRotate.x, OldRotate.y, 0), new Vector3(CurrentRotate.x, CurrentRotate.y, 0)).z;//叉乘，z分量正负表示方向
                    if (dir > 0)//顺时针
                    {
                        _camAI.RotateCam(angle);
                        
                    }
                    else
                    {
                        _camAI.RotateCam(-angle);
                    }
                }
                break;

            }
            case (int)InputAction.Actions.TWO_TOUCHS_SMALL:
                {
                    break;
                   
                }
            case (int)InputAction.Actions.TWO_TOUCHS_BIG:
                {
                    break;
                }
            // Clears both pan and rotation state so the next gesture seeds afresh.
            case (int)InputAction.Actions.TWO_TOUCHS_RELEASE:
                {
                    NormalCamAI _camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
                    _camAI.PrepareLookScale();
                    OldClickPos = CurrentClickPos = Vector2.zero;
                    OldRotate = CurrentRotate = Vector2.zero;
                }
                break;

        }

    }

    /// <summary>
    /// Projects both touch points onto the terrain and moves the camera by old minus new in x and
    /// z.
    /// </summary>
    void ExecuteMoveCam()
    {
        Vector3 terrainPosOld = App.Game.LogicSceneMgr.GetTerrainInsect(OldClickPos);
        Vector3 terrainPosNew = App.Game.LogicSceneMgr.GetTerrainInsect(CurrentClickPos);
        Vector2 oldToNew = new Vector2(terrainPosOld.x - terrainPosNew.x, terrainPosOld.z - terrainPosNew.z);
        NormalCamAI _camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
        _camAI.CamMove(oldToNew);
    }

    /// <summary>
    /// Called on every touch begin, but does nothing.
    /// </summary>
    void ExecuteSelect()
    {

    }

    public override void Release()
    {
        App.InputMgr.ActionMgr.UnRegisterListener(listener);
    }
}
