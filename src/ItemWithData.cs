/*
 * A plain component that holds a single integer, data, on its GameObject.
 */
using UnityEngine;


public class ItemWithData : MonoBehaviour
{
    public int data;

}
