/*
 * Scene component on the container prefab; it holds the SceneSlot that the prefab was placed
 * under.
 */
using UnityEngine;

public class ContainerComp : MonoBehaviour
{
    public SceneSlot MySlot;
}
