/*
 * Drives a world-space speech bubble over a customer: its text, a mood bar, rows of spicy and ripe
 * pips, the ordered dishes and a timed dialog line. ShowDishes picks one of three dish groups by
 * how many dishes, or how many distinct dish kinds, the order holds. Update turns the bubble to
 * match the main camera every frame, so camTrans must be set first, by Start or SetText. A dialog
 * shown with auto-hide is counted down in Update. When it times out, the bubble hides it and calls
 * back through owner.Owner.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BubbleFrameWrapper : MonoBehaviour {

    public UILabel text;

    public UISlider moodBar;
    public UISprite moodSprite;
    /// <summary>
    /// Spicy pip sprites; SetSpicy enables the first n of them and disables the rest.
    /// </summary>
    public UISprite[] spicies;
    public UISprite[] ripes;

    /// <summary>
    /// Shown only when the spicy level is zero, in place of any pips.
    /// </summary>
    public UISprite nospicy;

    public GameObject dishBoardGroup;
    public TweenScale dishBoardTS;

    public GameObject dialogGroup;
    public UILabel dialog;
    public AutoAdjustWidthByLabelText dialogBg;
    /// <summary>
    /// Cached main-camera transform, read by Update every frame to orient the bubble.
    /// </summary>
    Transform camTrans;
    /// <summary>
    /// Group A has one dish slot, B two and C three; ShowDishes activates the group whose slot
    /// count matches what it will fill.
    /// </summary>
    public GameObject dishGroupA;
    public GameObject dishGroupB;
    public GameObject dishGroupC;
    public UILabel dishName1ForGroupA;
    public UISprite dish1ForGroupA;
    public UILabel dishName1ForGroupB;
    public UISprite dish1ForGroupB;
    public UILabel dishName2ForGroupB;
    public UISprite dish2ForGroupB;
    public UILabel dishName1ForGroupC;
    public UISprite dish1ForGroupC;
    public UILabel dishName2ForGroupC;
    public UISprite dish2ForGroupC;
    public UILabel dishName3ForGroupC;
    public UISprite dish3ForGroupC;
    public UIWidget redHeartGroup;
    public UILabel giftLabel;
    void Start()
    {
        // A blank placeholder prefab is on the default layer; the bubble prefab was on layer 11,
        // where a dropped dish looks for the customer it is given to.
        if (gameObject.layer == 0)
            gameObject.layer = 11;
        // Cached once here rather than looked up through Camera.main in every Update.
        camTrans = Camera.main.gameObject.transform;
    }

    public void SetText(string s)
    {
        if (text != null)
            text.text = s;
        // Refreshing the cached camera here means a change of main camera is picked up whenever
        // the bubble's text is set.
        camTrans = Camera.main.gameObject.transform;
    }

    public void HideDishes()
    {
        dishGroupA.SetActive(false);
        dishGroupB.SetActive(false);
        dishGroupC.SetActive(false);
    }

    public void ShowRedHeart()
    {
        if (redHeartGroup != null)
        {
            redHeartGroup.gameObject.SetActive(true);
        }
    }

    public void DoDishBoardTS()
    {
        // Resetting before Play makes the scale tween run from its start on every call, even if a
        // previous run is unfinished.
        dishBoardTS.ResetToBeginning();
        dishBoardTS.Play();
    }

    /// <summary>
    /// Up to three dishes are shown one per slot under their own names. A longer order is grouped
    /// by dish id and shown as one slot per kind with a count. An empty list changes nothing.
    /// </summary>
    public void ShowDishes(List<DishConfig> dishes)
    {
        if (dishes.Count == 1)
        {
            dishGroupA.SetActive(true);
            dishGroupB.SetActive(false);
            dishGroupC.SetActive(false);
            // Sprite names follow "Dish_" plus the dish id, so id 12 uses "Dish_12".
            dish1ForGroupA.spriteName = "Dish_" + dishes[0].id;
            dishName1ForGroupA.text = dishes[0].name;
        }
        else if (dishes.Count == 2)
        {
            dishGroupA.SetActive(false);
            dishGroupB.SetActive(true);
            dishGroupC.SetActive(false);
            dish1ForGroupB.spriteName = "Dish_" + dishes[0].id;
            dishName1ForGroupB.text = dishes[0].name;
            dish2ForGroupB.spriteName = "Dish_" + dishes[1].id;
            dishName2ForGroupB.text = dishes[1].name;
        }
        else if (dishes.Count == 3)
        {
            dishGroupA.SetActive(false);
            dishGroupB.SetActive(false);
            dishGroupC.SetActive(true);
            dish1ForGroupC.spriteName = "Dish_" + dishes[0].id;
            dishName1ForGroupC.text = dishes[0].name;
            dish2ForGroupC.spriteName = "Dish_" + dishes[1].id;
            dishName2ForGroupC.text = dishes[1].name;
            dish3ForGroupC.spriteName = "Dish_" + dishes[2].id;
            dishName3ForGroupC.text = dishes[2].name;
        }
        else if (dishes.Count > 3)
        {
            // Counts dishes by id. For example, ids 5, 5, 7, 5 give {5: 3, 7: 1}, which means two
            // keys, group B, and labels "name X3" and "name X1".
            Dictionary<int, int> dishTypeCounter = new Dictionary<int, int>();
            foreach (var d in dishes)
            {
                if (!dishTypeCounter.ContainsKey(d.id))
                {
                    dishTypeCounter.Add(d.id, 1);
                }
                else
                {
                    dishTypeCounter[d.id] = dishTypeCounter[d.id] + 1;
                }
            }

            // With more than three distinct kinds, no group branch matches and the loop below
            // writes no slot.
            if(dishTypeCounter.Keys.Count == 1)
            {
                dishGroupA.SetActive(true);
                dishGroupB.SetActive(false);
                dishGroupC.SetActive(false);
            }
            else if (dishTypeCounter.Keys.Count == 2)
            {
                dishGroupA.SetActive(false);
                dishGroupB.SetActive(true);
                dishGroupC.SetActive(false);
            }
            else if (dishTypeCounter.Keys.Count == 3)
            {
                dishGroupA.SetActive(false);
                dishGroupB.SetActive(false);
                dishGroupC.SetActive(true);
            }
            
            for (int i = 0; i < dishTypeCounter.Keys.Count; i++)
            {
                // Slot order follows the dictionary's key enumeration, not the order of the input
                // list.
                int key = dishTypeCounter.Keys.ElementAt(i);
                // The name comes from the config looked up by id, not from the list entries,
                // because only the id was kept while counting.
                DishConfig dishCfg = App.Game.GDHolder.GetDishConfig(key);

                if (dishTypeCounter.Keys.Count == 1)
                {
                    if (i == 0)
                    {
                        dish1ForGroupA.spriteName = "Dish_" + dishCfg.id;
                        dishName1ForGroupA.text = string.Concat(dishCfg.name, " X", dishTypeCounter[key]);
                    }
                }
                else if (dishTypeCounter.Keys.Count == 2)
                {
                    if (i == 0)
                    {
                        dish1ForGroupB.spriteName = "Dish_" + dishCfg.id;
                        dishName1ForGroupB.text = string.Concat(dishCfg.name, " X", dishTypeCounter[key]);
                    }
                    else if (i == 1)
                    {
                        dish2ForGroupB.spriteName = "Dish_" + dishCfg.id;
                        dishName2ForGroupB.text = string.Concat(dishCfg.name, " X", dishTypeCounter[key]);
                    }

                }
                else if (dishTypeCounter.Keys.Count == 3)
                {
                    if (i == 0)
                    {
                        dish1ForGroupC.spriteName = "Dish_" + dishCfg.id;
                        dishName1ForGroupC.text = string.Concat(dishCfg.name, " X", dishTypeCounter[key]);
                    }
                    else if (i == 1)
                    {
                        dish2ForGroupC.spriteName = "Dish_" + dishCfg.id;
                        dishName2ForGroupC.text = string.Concat(dishCfg.name, " X", dishTypeCounter[key]);

                    }
                    else if (i == 2)
                    {
                        dish3ForGroupC.spriteName = "Dish_" + dishCfg.id;
                        dishName3ForGroupC.text = string.Concat(dishCfg.name, " X", dishTypeCounter[key]);

                    }
                }
            }
        }
    }

    public void SetMood(float ratio)
    {
        // The thresholds are strict. For example, 0.7 is green, exactly 0.6 is yellow, and exactly
        // 0.3 is red.
        moodBar.value = ratio;
        if (ratio > 0.6f)
        {
            moodSprite.color = Color.green;
        }
        else if (ratio > 0.3f)
        {
            moodSprite.color = Color.yellow;
        }
        else
        {
            moodSprite.color = Color.red;
        }
    }

    public void SetSpicy(int spicy)
    {
        // A level above the pip count is logged and leaves the previous display untouched. A
        // negative level disables every pip and the "no spicy" sprite.
        if (spicy > spicies.Length)
        {
            Logger.LogError("Error! spicy is " + spicy);
            return;
        }

        // All pips are cleared first, so a lower level than before does not leave stale pips lit.
        int i = 0;
        for (i = 0; i < spicies.Length; i++)
        {
            spicies[i].enabled = false;
        }

        if (spicy == 0)
        {
            nospicy.enabled = true;
            return;
        }
        else
        {
            nospicy.enabled = false;
        }

        for (i = 0; i < spicy; i++)
        {
            spicies[i].enabled = true;
        }
    }

    public void SetRipe(int ripe)
    {
        // Same bound rule as SetSpicy, but there is no "none" sprite, so a ripeness of zero just
        // leaves every pip off.
        if (ripe > ripes.Length)
        {
            Logger.LogError("Error! Ripe is " + ripe);
            return;
        }

        int i = 0;
        for (i = 0; i < ripes.Length; i++)
        {
            ripes[i].enabled = false;
        }

        for (i = 0; i < ripe; i++)
        {
            ripes[i].enabled = true;
        }
    }

    /// <summary>
    /// Makes the bubble active if needed and restarts the dialog timer. When bAutoHide is false,
    /// Update never times the line out, and IsAnyTalkVisible stays true.
    /// </summary>
    public void ShowDialog(string text, bool bAutoHide = true)
    {
        if(!gameObject.activeSelf)
            gameObject.SetActive(true);
        dialogGroup.SetActive(true);
        dialog.text = text;
        // Called after the text is set, so the background is sized to the new line.
        dialogBg.AutoAdjust();
        // Resetting the timer means a second call within the window gets a full three seconds of
        // its own.
        talkShowTime = 0f;
        lastTalk = text;
        bShowTalk = true;
        bAutoHideTalkAfterTime = bAutoHide;
    }

    public void ShowDishBoard()
    {
        dishBoardGroup.SetActive(true);
    }

    public void HideDishBoard()
    {
        dishBoardGroup.SetActive(false);
    }

    private float talkShowTime;
    /// <summary>
    /// Seconds an auto-hiding dialog stays up.
    /// </summary>
    private float talkShowDuration = 3.0f;
    private string lastTalk;
    private bool bShowTalk;
    private bool bAutoHideTalkAfterTime;
    /// <summary>
    /// Customer component whose Owner is notified when an auto-hidden dialog times out.
    /// </summary>
    public CustomerComp owner;

    void Update()
    {
        // Copying the camera's forward vector keeps the bubble's face parallel to the view plane,
        // so it reads flat from any camera angle.
        gameObject.transform.forward = camTrans.forward;

        if(bShowTalk && bAutoHideTalkAfterTime)
        {
            talkShowTime += Time.deltaTime;
            if(talkShowTime > talkShowDuration)
            {
                bShowTalk = false;
                dialogGroup.SetActive(false);
                // The customer's owner is notified only after the dialog flag and group are
                // cleared, so a new line it shows is not hidden straight away.
                owner.Owner.RefreshChatWhileWaiting();
            }
        }
    }

    public bool IsAnyTalkVisible()
    {
        // True from ShowDialog until the auto-hide timeout. It is never cleared for a dialog shown
        // without auto-hide.
        return bShowTalk;
    }    
}
