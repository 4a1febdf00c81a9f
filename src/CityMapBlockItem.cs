/*
 * Holds the name label and the message component for one city block entry.
 */
using UnityEngine;

public class CityMapBlockItem : MonoBehaviour
{
    public UILabel name;
    public QuickIntMsgItem msg;
}
