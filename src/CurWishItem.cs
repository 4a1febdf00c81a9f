/*
 * Toggles the done mark for one wish entry.
 */
using UnityEngine;

public class CurWishItem : MonoBehaviour { 

    public UISprite done;

    public void Init(string name, bool bDone)
    {
        done.enabled = bDone;
    }
}
