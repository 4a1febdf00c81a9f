/*
 * Shows one level condition with a pass/fail mark. Init sets the text and, unless told not to, a
 * green tick or red X plus an optional reward object. UpdateChecker later changes the mark and the
 * text together.
 */
using UnityEngine;

public class LevelConditionItem : MonoBehaviour
{
    public UILabel checker;
    public UILabel content;

    public bool bShowChecker = true;

    public UILabel reward;

    private void Start()
    {
        if(!bShowChecker)
        {
            checker.enabled = false;
        }
    }

    public void Init(bool bSuccess, string text, bool bShowPass = true, bool bShowReward = false)
    {
        content.text = text;

        // Hiding the pass mark returns early, so the reward object is never shown in this case.
        if(!bShowPass)
        {
            checker.text = "";
            return;
        }

        if(bSuccess)
        {
            checker.text = "√";
            checker.color = Color.green;
        } 
        else
        {
            checker.text = "X";
            checker.color = Color.red;
        }

        if(bShowReward && reward != null)
        {
            reward.gameObject.SetActive(true);
        }
    }

    public void UpdateChecker(bool bSuccess, string str)
    {
        if (bSuccess)
        {
            checker.text = "√";
            checker.color = Color.green;
        }
        else
        {
            checker.text = "X";
            checker.color = Color.red;
        }

        content.text = str;
    }
}
