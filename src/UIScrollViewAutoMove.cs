/*
 * Moves a poster along x inside a scroll view like a carousel. It rests for showDuration seconds,
 * then moves at moveSpeed units per second until it has gone one panel width, snaps to a slot and
 * rests again. If a move leaves it left of zero, it wraps to the last slot and resets its poster.
 * The poster at x near zero plays its animation.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
public class UIScrollViewAutoMove : MonoBehaviour 
{
    public float showDuration = 1;
    public float moveSpeed = -2;

    float timeShown;

    float distanceMoved;
    bool bMoving;

    float totalDistance;

    [HideInInspector][SerializeField] UIScrollView draggablePanel;

    UIDynamicPoster poster;

    UIScrollView scrollView;

    UIPosterMgr posterMgr;

    Transform mTrans;
    UIScrollView mScroll;
    bool mAutoFind = false;
    bool mStarted = false;

    void OnEnable ()
    {
        mTrans = transform;

        // Moves a value saved in the older draggablePanel field into scrollView, once.
        if (scrollView == null && draggablePanel != null)
        {
            scrollView = draggablePanel;
            draggablePanel = null;
        }

        // Searches again only after Start has run, and only if the scroll view was found by search
        // or is missing.
        if (mStarted && (mAutoFind || mScroll == null))
            FindScrollView();

        if (poster == null)
            poster = gameObject.GetComponent<UIDynamicPoster>();
    }

    void Start ()
    {
        mStarted = true;
        FindScrollView();
        // Start needs a scroll view that carries a UIPosterMgr, because OnMoveCompleted uses it to
        // find the wrap slot.
        posterMgr = scrollView.GetComponent<UIPosterMgr>();

        totalDistance = scrollView.panel.width;
        distanceMoved = 0;
        bMoving = false;
        timeShown = 0;
        CheckIfTimeToPlay();
    }

    void CheckIfTimeToPlay()
    {
        if (Mathf.Abs(transform.localPosition.x) < 0.001f)
        {
            poster.Play();
        }
    }

    /// <summary>
    /// Determine the scroll view to work with.
    /// </summary>

    void FindScrollView ()
    {
        UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(mTrans);

        if (scrollView == null)
        {
            scrollView = scroll;
            mAutoFind = true;
        }
        else if (scrollView == scroll)
        {
            mAutoFind = true;
        }

        mScroll = scrollView;
    }

    void OnDrag (Vector2 delta)
    {
        if (scrollView && NGUITools.GetActive(this))
            scrollView.Drag();
    }

    void Update()
    {
        UpdateMove();

        if (bMoving)
            return;

        timeShown += Time.deltaTime;

        if (timeShown > showDuration)
        {
            StartMove();
        }
    }

    void StartMove()
    {
        distanceMoved = 0;
        timeShown = 0;
        bMoving = true;
    }

    void UpdateMove()
    {
        if (!bMoving)
            return;

        Vector3 pos = new Vector3(moveSpeed * Time.deltaTime, 0, 0);

        distanceMoved += pos.x;

        // The frame that crosses the width is not applied, so the poster stops just short of a
        // full width, and the snap then corrects this.
        if (Mathf.Abs(distanceMoved) > totalDistance)
        {
            bMoving = false;

            OnMoveCompleted();

            return;
        }

        Vector3 localPosition = transform.localPosition + pos;

        transform.localPosition = localPosition;
    }

    void OnMoveCompleted()
    {
        // With width 800 and 3 posters: a poster that starts at 0 ends near -800 and wraps to
        // 1600. One that starts at 800 ends at or just above 0 and floors to slot 0, where it
        // plays.
        if (transform.localPosition.x < 0)
        {
            int max = posterMgr.PosterCount-1;
            transform.localPosition = new Vector3(scrollView.panel.width * max, 0f, 0f);
            poster.Reset();
        }
        else
        {
            int index = Mathf.FloorToInt(transform.localPosition.x / scrollView.panel.width);
            transform.localPosition = new Vector3(scrollView.panel.width * index,0f,0f);   
        }
        
        CheckIfTimeToPlay();
    }
}
