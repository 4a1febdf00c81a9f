/*
 * Fills one row of a shop list from a PBViewShop. The player's own shop is tinted yellow and
 * tagged, and the row shows the latest change in star rating.
 */
using UnityEngine;

public class CafeInfoItem : MonoBehaviour {

    public UISprite bg;
    public UILabel lb_name;
    public UILabel lb_block;
    public UILabel lb_stars;
    public UILabel lb_delta;

    public void Init(PBViewShop vs, bool bPlayer = false)
    {
        bg.color = bPlayer ? Color.yellow : Color.white;
        lb_name.text = vs.name;
        if (bPlayer)
        {
            lb_name.text += "(自店)";
        }
        lb_block.text = "街区" + vs.blockID;
        lb_stars.text = vs.stars + "星";

        int delta = 0;
        // With one history entry, that entry is the change itself. With more, the change is the
        // last entry minus the one before it, so [3, 5] gives 2. An empty history counts as level.
        if (vs.starHistory.Count == 1)
        {
            delta = vs.starHistory[0];
        }
        else if (vs.starHistory.Count > 1)
        {
            delta = vs.starHistory[vs.starHistory.Count - 1] - vs.starHistory[vs.starHistory.Count - 2];
        }

        if (delta > 0)
        {
            lb_delta.text = "升" + delta;
        }
        else if (delta < 0)
        {
            lb_delta.text = "降" + delta;
        }
        else
        {
            lb_delta.text = "持平";
        }
    }
}
