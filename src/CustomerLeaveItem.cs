/*
 * Shows a payment label and destroys its own object once more than two seconds have passed.
 */
using UnityEngine;

public class CustomerLeaveItem : MonoBehaviour {

    public UILabel payMoney;
    private float time = 0;

    void Update()
    {
        time += Time.deltaTime;
        if (time > 2) Destroy(this.gameObject);
    }


}
