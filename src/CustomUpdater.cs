/*
 * Calls an assignable per-frame callback with this component's GameObject, skipping frames where
 * none is set.
 */
using UnityEngine;


public class CustomUpdater : MonoBehaviour
{
    public delegate void UpdateDelegate(GameObject gameObject);
    public UpdateDelegate UpdateProc;
    void Update()
    {
        if(UpdateProc != null)
        {
            UpdateProc(gameObject);
        }    
    }
}
