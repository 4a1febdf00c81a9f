/*
 * Turns one-finger touch input during a battle into drag and drop. A touch begin or press raycasts
 * for a draggable under the finger, drag samples move it along whatever surface the ray hits, and
 * release drops it onto a target chosen by the held object's kind. Input is ignored during
 * playback, over any hovered widget other than the UI root, and while the camera changes view,
 * orbits or is not pinched back. An active newbie guide can limit which objects may be held, or
 * turn touches into dialogue clicks. The held object, both screen positions and the last action id
 * persist between callbacks, so begin, drag and release must arrive in that order.
 */
using UnityEngine;

public class BattleOperationMgr : OperationMgr
{
    /// <summary>
    /// Latest drag position on screen; release uses it as the drop point, and it is reset to zero
    /// after each release.
    /// </summary>
    Vector2 CurrentClickPos = Vector2.zero;
    /// <summary>
    /// Previous drag position; zero means no drag sample has arrived since the last release, so the
    /// next sample only seeds the positions and does not move the object.
    /// </summary>
    Vector2 OldClickPos = Vector2.zero;

    /// <summary>
    /// Id of the last action that got through the whole handler; any early return leaves it
    /// unchanged.
    /// </summary>
    int lastInputActionID = 0;

    /// <summary>
    /// False while drag samples are moving the object, true again after release.
    /// </summary>
    bool bDragFinished = true;

    /// <summary>
    /// Object currently held by the finger, or null; while it is set, FindObjectClickedAt refuses
    /// to pick a second object.
    /// </summary>
    DraggableObj objDragging = null;
    /// <summary>
    /// The setter can silently refuse the assignment, leaving the old value in place. When it
    /// accepts, the object moves to layer 4, which is in none of this class's raycast masks, so the
    /// rays used to move and drop it pass through the object itself.
    /// </summary>
    public DraggableObj ObjDragging
    {
        set
        {
            // In an exclusive-drag guide step only the guide's start or destination object may be
            // held.
            if(App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveDrag)
            {
                if(
                    App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragDestObject != value.gameObject &&
                    App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragStartObject != value.gameObject
                )
                {

                    return;
                }   
            }
            // In an exclusive-click guide step no drag may start at all.
            if(App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick)
            {
                return;
            }
            objDragging = value;
            objDragging.gameObject.layer = 4;
            Logger.LogBattle("设置layer为2");

        }
        get
        {
            return objDragging;
        }
    }

    /// <summary>
    /// Registers the input callback at operation priority as soon as the manager is built; Release
    /// undoes the registration. The cast requires the active game state to be a BattleState.
    /// </summary>
    public BattleOperationMgr()
    {
        BattleState state = (BattleState)App.Game.GameStateMgr.ActiveState;
        listener = new InputActionListener();
        listener.active = true;
        listener.callBack = this.CaptureInputAction;
        listener.prior = InputActionPrior.INPUT_OP;

        App.InputMgr.ActionMgr.RegisterListener(this.listener);
    }

    /// <summary>
    /// Gates and then dispatches each touch action.
    /// </summary>
    protected override void CaptureInputAction(InputAction inputAction)
    {
        if (BattleState.IsPlayingPlayBack) {
            return;
        }
        // A touch over a UI widget is left to the interface; only the UI root itself lets it
        // through to the scene.
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<UIRoot>() == null) {
            return;
        }
        // The camera AI must be a NormalCamAI here.
        NormalCamAI camAI = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
        if(camAI.ChangeViewBegin)
            return;
        // Only the idle and paused orbit states pass; any other orbit state blocks input.
        if (camAI.CameraSurroundState != NormalCamAI.SurroundState.NONE && camAI.CameraSurroundState != NormalCamAI.SurroundState.Pause)
            return;
        if (!camAI.PinchBackFlag)
            return;

        // While the orbit is paused only a touch begin gets through, so drag samples and releases
        // in that state are dropped.
        if (camAI.CameraSurroundState == NormalCamAI.SurroundState.Pause && inputAction.id != (int)InputAction.Actions.ONE_TOUCH_BEGIN)
            return;

        switch (inputAction.id)
        {
            case (int)InputAction.Actions.ONE_TOUCH_BEGIN:
            {
                // In an exclusive-click guide step the touch becomes a dialogue click message for
                // the guide and never reaches the scene.
                if(App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick)
                {
                    QuickParamMsg msg = new QuickParamMsg("OnNBGDialogueClick");
                    App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
                    return;
                }
                else
                {
                    IA_OnePointClick action = inputAction as IA_OnePointClick;
                    Vector2 pos = action.pos;
                    // A begin that arrives directly after drag samples does not pick again.
                    if(lastInputActionID != (int)InputAction.Actions.ONE_TOUCH_DRAG)
                        FindObjectClickedAt(pos);
                    break;    
                }
            }
            case (int)InputAction.Actions.ONE_TOUCH_PRESS:
            {
                if(App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick)
                {
                    return;
                }
                // A press picks the same way a begin does, so an object can be grabbed by either
                // action.
                IA_OnePointPress action = inputAction as IA_OnePointPress;
                Vector2 pos = action.pos;
                if(lastInputActionID != (int)InputAction.Actions.ONE_TOUCH_DRAG)
                    FindObjectClickedAt(pos);
                break;
            }
            case (int)InputAction.Actions.ONE_TOUCH_DRAG:
            {
                if(App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick)
                {
                    return;
                }
                IA_OnePointDrag action = inputAction as IA_OnePointDrag;
                // The first sample after a release only stores its position; later samples move
                // the held object. Example: samples at (100,200) and then (110,205) store
                // (100,200) first, then move the object to the ray hit under (110,205).
                if(OldClickPos != Vector2.zero)
                {
                    if(bDragFinished)
                    {
                        bDragFinished = false;
                    }
                    CurrentClickPos = action.pos;
                    UpdateDraggingDishPos(CurrentClickPos);
                    OldClickPos = CurrentClickPos;
                }
                else
                {
                    CurrentClickPos = action.pos;
                    OldClickPos = CurrentClickPos;
                }
                break;
            }
            case (int)InputAction.Actions.ONE_TOUCH_RELEASE:
                // The drop uses the last drag position, not where the finger lifted. If no drag
                // sample came after the pick, CurrentClickPos is still zero and the drop ray is
                // cast from screen point (0,0). Both positions are then zeroed so the next drag
                // starts by seeding.
                bDragFinished = true;
                if(objDragging != null)
                {
                    DropObjectOn(CurrentClickPos);
                }
                CurrentClickPos = Vector2.zero;
                OldClickPos = Vector2.zero;
                break;

            default:
                break;
        }

        // Only reached when the switch completes; the begin and press cases read it to skip
        // picking right after a drag.
        lastInputActionID = inputAction.id;
    }

    /// <summary>
    /// Unregisters the listener that the constructor registered.
    /// </summary>
    public override void Release()
    {   
        App.InputMgr.ActionMgr.UnRegisterListener(listener);
    }

    /// <summary>
    /// Casts a ray against layer 9 only. If it hits a draggable that the guide allows and that can
    /// be dragged, the draggable becomes the held object. Returns true for any hit, even when
    /// nothing was picked up. Returns false when an object is already held, nothing is hit, or a
    /// guide or serving rule rejects the pick.
    /// </summary>
    bool FindObjectClickedAt(Vector2 screenPos)
    {
        if(objDragging != null)
        {
            return false;
        }
        int layerMask = 1 << 9;
        Vector3 clickPos = new Vector3();
        
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0)), out hit, float.PositiveInfinity, layerMask))
        {
            Logger.LogBattle("raycast find " + hit.transform.gameObject.name);

            DraggableObj selected = hit.transform.gameObject.GetComponent<DraggableObj>();
            // In an exclusive-drag guide step, an object that is neither guide target is still
            // accepted when its grandparent is one of them. An object with no parent is rejected.
            if (selected != null && App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveDrag
                && App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragDestObject != selected.gameObject
                && App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragStartObject != selected.gameObject)
            {
                if (selected.transform.parent == null) {
                    return false;
                }
                if (    
                    selected.transform.parent.parent.gameObject != App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragDestObject
                    && selected.transform.parent.parent.gameObject != App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragStartObject)
                {
                    return false;

                }
            }

            // Dishes also need an owner that reports CanBeServed; other draggable kinds only need
            // CanDrag.
            if (selected != null && selected.CanDrag)
            {
                DishComp dish = selected as DishComp;
                if (dish != null && !dish.Owner.CanBeServed) {
                    return false;
                }
                // Assigned through the property so that the guide checks and the layer change
                // apply.
                ObjDragging = selected;
            }
            return true;
        }
        else{
            Logger.Log("click find nothing!!!");
            return false;
        }
    }

    /// <summary>
    /// Moves the held object to the ray hit on layers 0, 8, 9 or 10 and makes it visible if hidden.
    /// When the ray misses, the object stays where it was.
    /// </summary>
    void UpdateDraggingDishPos(Vector2 screenPos)
    {
        if(objDragging == null) {return;}

        int layerMask = 1 << 0 | 1 << 8 | 1 << 9 | 1 << 10;
        Vector3 clickPos = new Vector3();
        
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0)), out hit, float.PositiveInfinity, layerMask))
        { 
            ObjDragging.transform.position = hit.point;
            if(!objDragging.Show)
            {
                objDragging.Show = true;
            }
        }
    }

    /// <summary>
    /// Ends a drag. It restores layer 9 so the object can be picked again, then hides it and
    /// returns it to its rest position unless told not to, and finally drops the reference. It
    /// reads objDragging straight away, so it may only be called while an object is held.
    /// </summary>
    void ClearDishDragging(bool bResetPos=true, bool bHide=true)
    {
        objDragging.gameObject.layer = 9;
        Logger.LogBattle("设置layer为9");
        if(bHide)
        {
            objDragging.Show = false;
        }
        if(bResetPos)
        {
            objDragging.ResetPos();
        }
        objDragging = null;
    }

    /// <summary>
    /// Resolves a drop according to the held object's kind, each kind with its own raycast mask.
    /// Dishes go to bubbles, customers or the trash bin; ingredients go into equipment;
    /// semi-finished products go into containers, the trash bin, or directly to a bubble or
    /// customer that wants their dish type. Handled cases return early. A missed ray, a refused
    /// target or a kind with no branch falls through to the final reset, which returns the object
    /// to rest and leaves it visible.
    /// </summary>
    void DropObjectOn(Vector2 screenPos)
    {
        if (objDragging == null){return;}

        Vector3 clickPos = new Vector3();

        int layerMask;
        if(ObjDragging is DishComp)
        {
            // Dish drops test layers 8 and 11.
            layerMask = 1 << 8 | 1 << 11;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0)), out hit, float.PositiveInfinity, layerMask))
            {
                if(hit.transform == null) {return;}
                Logger.LogBattle("hit " + hit.transform.gameObject.name);

                BubbleFrameWrapper bubble = hit.transform.GetComponent<BubbleFrameWrapper>();
                if(bubble != null && bubble.owner != null)
                {
                    Logger.LogBattle("give " + objDragging.gameObject.name + " to " + bubble.owner.Owner.Name);
                    DishComp dish = objDragging.GetComponent<DishComp>();
                    if(dish != null)
                    {
                        // An accepted dish is hidden and left where it was dropped, because
                        // passing false skips the position reset but still hides it. A rejected
                        // dish is reset to its rest position and stays visible.
                        bool bTaken = bubble.owner.Owner.FeedWithDish(dish.Owner);
                        if(bTaken)
                        {
                            ClearDishDragging(false);
                        }
                        else
                        {
                            // can't put dish into bubble
                            ClearDishDragging(true, false);
                        }
                        return;
                    }
                }

                // A hit that is not an accepting bubble is tried as a customer next; if it is not
                // a customer either, it is the trash bin or a plain surface.
                CustomerComp customer = hit.transform.gameObject.GetComponent<CustomerComp>();
                if (customer != null)
                {
                    Logger.LogBattle("give " + objDragging.gameObject.name + " to " + customer.Owner.Name);

                    DishComp dish = objDragging.GetComponent<DishComp>();
                    if(dish != null)
                    {
                        bool bTaken = customer.Owner.FeedWithDish(dish.Owner);
                        if(bTaken)
                        {
                            ClearDishDragging(false);
                        }
                        else
                        {
                            ClearDishDragging(true, false);
                        }
                        return;
                    }
                }
                else
                {
                    if (hit.transform.gameObject.GetComponent<TrashBinComp>() != null)
                    {
                        Logger.LogBattle("put " + objDragging.gameObject.name + " to trash bin");
                        (ObjDragging as DishComp).Owner.Discard();
                        objDragging = null;
                        return;
                    }
                    else{
                        DishComp dishComp = objDragging.GetComponent<DishComp>();
                        // On a plain surface, a dish whose final equipment takes no production
                        // time is hidden as well as reset; any other dish is reset and stays
                        // visible.
                        if(dishComp.Owner.finalEquipment != null && dishComp.Owner.finalEquipment.Config.bProductionTakeNoTime)
                        {
                            ClearDishDragging(true);
                        }
                        else
                        {
                            ClearDishDragging(true, false);
                        }
                        return;
                    }
                }
            }
        }
        if(ObjDragging is IngredientComp)
        {
            // Ingredient drops test layers 0 and 10 and succeed only on equipment that accepts the
            // ingredient. Success hides the ingredient and resets it; a refusal or a miss reaches
            // the final visible reset.
            layerMask = 1 << 0 | 1 << 10;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0)), out hit, float.PositiveInfinity, layerMask))
            {
                if(hit.transform == null) {return;}
                Logger.LogBattle("hit " + hit.transform.gameObject.name);

                EquipmentComp equipment = hit.transform.gameObject.GetComponent<EquipmentComp>();
                if (equipment != null)
                {
                    Logger.LogBattle("put " + objDragging.gameObject.name + " to " + equipment.Owner.Name);
                    if(equipment.Owner.PutIngredientIntoSelf(objDragging))
                    {
                        ClearDishDragging();
                        return;
                    }
                }
            }
        }

        if(ObjDragging is SemiComp)
        {
            // Semi-finished drops test layers 0, 8, 10 and 11.
            layerMask = 1 << 0 | 1 << 8 | 1 << 10 | 1 << 11;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0)), out hit, float.PositiveInfinity, layerMask))
            {
                if(hit.transform == null) {return;}
                Logger.LogBattle("hit " + hit.transform.gameObject.name);

                ContainerComp container = hit.transform.gameObject.GetComponent<ContainerComp>();
                if (container != null)
                {
                    // A container whose slot is already taken rejects the drop with a toast.
                    // Otherwise the production is offered to the container's slot, which may be
                    // null, and the object is reset visibly in both cases.
                    if (container.MySlot != null && container.MySlot.bTaken == true)
                    {
                        UIUtil.ShowToast("摆不下了");

                        ClearDishDragging(true, false);
                        return;

                    }
                    {
                        Logger.LogBattle("put " + objDragging.gameObject.name + " to " + container.gameObject.name);
                        (ObjDragging as SemiComp).Owner.Owner.TryFinishCurrentProduction(container.MySlot);

                        ClearDishDragging(true, false);
                        return;
                    }
                }
                else if (hit.transform.gameObject.GetComponent<TrashBinComp>() != null)
                {
                    Logger.LogBattle("put " + objDragging.gameObject.name + " to trash bin");
                    (ObjDragging as SemiComp).Owner.Owner.ClearProduct();
                    objDragging = null;
                    return;
                }
                else
                {
                    // Direct delivery to a bubble or customer is switched off while a guide is
                    // running on world day 2; such a drop ends in the final reset.
                    bool hitNothing = true;
                    if(App.Game.NewbieGuideMgr.IsDoingGuide
                        && App.Game.World.Day == 2
                    )
                    {
                        hitNothing = false;
                    }
                    if(hitNothing)
                    {
                        BubbleFrameWrapper bubble = hit.transform.GetComponent<BubbleFrameWrapper>();
                        if(bubble != null && bubble.owner != null)
                        {
                            SemiComp semi = ObjDragging as SemiComp;

                            // if the bubble wants the dish!
                            int dishType = semi.Owner.Owner.GetCurrentProductionPossibleDishType();
                            if(bubble.owner.Owner.IsDishWanted(dishType))
                            {
                                // Delivery counts only when both the wish check and the direct
                                // feed succeed; the object is then reset visibly and the
                                // producer's product is cleared. A refusal here goes on to the
                                // customer check and then to the final reset.
                                if(bubble.owner.Owner.FeedWithDishDirectly(dishType, null))
                                {
                                    ClearDishDragging(true, false);
                                    semi.Owner.Owner.ClearProduct();
                                    return;
                                }
                            }
                        }

                        CustomerComp customer = hit.transform.gameObject.GetComponent<CustomerComp>();
                        if (customer != null)
                        {
                            SemiComp semi = ObjDragging as SemiComp;
                            int dishType = semi.Owner.Owner.GetCurrentProductionPossibleDishType();
                            if(customer.Owner.IsDishWanted(dishType))
                            {
                                if(customer.Owner.FeedWithDishDirectly(dishType, null))
                                {
                                    ClearDishDragging(true, false);
                                    semi.Owner.Owner.ClearProduct();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            
        }
        // Fallback for every unhandled drop: the object goes back to its rest position and stays
        // visible.
        ClearDishDragging(true, false);
    }
}
