/*
 * Half a second after each enable and then every half second, checks whether the particle system
 * and its children have finished, then deactivates or destroys the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;
	
    void OnEnable()
    {
        // The check starts again on each enable, so a deactivated object that is reused is checked
        // again.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if(OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}
