/*
 * Base for draggable scene objects: it finds the "body" child that holds the visuals and remembers
 * the start position for ResetPos. It also keeps the occupied SceneSlot's bTaken flag in step with
 * MySlot. Subclasses override InitSprite and Show.
 */
using UnityEngine;

public class DraggableObj : MonoBehaviour
{
    protected dishImage sprite;

    protected bool bCanDrag = true;

    public bool CanDrag { get { return bCanDrag; } set { bCanDrag = value; } }

    /// <summary>
    /// Captured in Start, so any move made before Start becomes the reset spot.
    /// </summary>
    protected Vector3 startPos;

    protected SceneSlot mySlot;

    /// <summary>
    /// Assigning a slot marks it taken and assigning null frees the previous one; assigning a
    /// different slot directly leaves the old one marked taken.
    /// </summary>
    public SceneSlot MySlot
    {
        get { return mySlot; }
        set
        {
            SceneSlot old = mySlot;
            mySlot = value;
            if (value != null)
            {
                mySlot.bTaken = true;
            }
            else
            {
                if (old != null)
                    old.bTaken = false;
            }
        }
    }
    protected Transform trans_body;

    void Awake()
    {
        DoAwake();
    }

    void Start()
    {
        DoStart();

    }

    protected void DoAwake()
    {
        FindBodyTransform();
        // A blank placeholder prefab is on the default layer; the prefabs of what the kitchen picks
        // up were on layer 9, where the pick-up raycast looks.
        if (gameObject.layer == 0)
            gameObject.layer = 9;
    }

    protected void DoStart()
    {
        startPos = gameObject.transform.position;
    }

    /// <summary>
    /// Cached after the first successful lookup; with no "body" child it stays null and Show
    /// throws.
    /// </summary>
    protected void FindBodyTransform()
    {
        if (trans_body == null)
        {
            trans_body = gameObject.transform.Find("body");
        }
    }


    /// <summary>
    /// Puts the object on layer 9 whatever layer it has now, then returns it to the position
    /// captured in Start.
    /// </summary>
    public void ResetPos()
    {
        gameObject.layer = 9;
        transform.position = startPos;
    }




    public virtual void InitSprite()
    {
    }

    public virtual bool Show
    {
        get { FindBodyTransform(); return trans_body.gameObject.activeSelf; }
        set
        {
            FindBodyTransform();
            trans_body.gameObject.SetActive(value);
        }
    }
}
