/*
 * Writes a debug string into one of three UILabel objects found by path under UI Root, chosen by
 * index and defaulting to the first.
 */
using UnityEngine;

public class UIDebugger {
    public static void UpdateUIDebugString(string str, int index = 1)
    {
        GameObject go = null;
        // An index other than 1, 2 or 3, or a missing object or UILabel, leaves every label
        // unchanged.
        if (index == 1)
        {
            // GameObject.Find searches the scene on every call and finds only active objects.
            go = GameObject.Find("UI Root/Label1");
            if (go != null)
            {
                UILabel l = go.GetComponent<UILabel>();
                if (l != null)
                {
                    l.text = str;
                }
            }
        }
        else if (index == 2)
        {
            go = GameObject.Find("UI Root/Label2");
            if (go != null)
            {
                UILabel l = go.GetComponent<UILabel>();

                if (l != null)
                {
                    l.text = str;
                }
            }
        }
        else if (index == 3)
        {
            go = GameObject.Find("UI Root/Label3");
            if (go != null)
            {
                UILabel l = go.GetComponent<UILabel>();

                if (l != null)
                {
                    l.text =str;

                }
            }
        }

    }
    
}
