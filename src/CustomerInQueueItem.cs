/*
 * Holds the avatar component for one customer slot in a queue display.
 */
using UnityEngine;

public class CustomerInQueueItem : MonoBehaviour {
    public roleImageNGUINew avatar;
}
