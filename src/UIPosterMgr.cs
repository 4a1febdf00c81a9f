/*
 * Counts this object's children once in Start and returns that count as the poster total.
 */
using UnityEngine;

public class UIPosterMgr : MonoBehaviour
{
    int posterCount;

    void Start() 
    {
        posterCount = transform.childCount;
    }

    public int PosterCount 
    {
        get
        {
            return posterCount;
        }
    }
}
