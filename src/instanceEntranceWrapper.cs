/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class InstanceEntranceWrapper : MonoBehaviour
{
    void Start()
    {

    }


    void Update()
    {

    }


}
