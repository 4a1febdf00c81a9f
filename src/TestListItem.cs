/*
 * Shows a boxed int item's value as text in its label.
 */
using UnityEngine;

public class TestListItem : MonoBehaviour
{
    public UILabel lb_name;

    private void InitiateByData(object data)
    {
        int i = (int)(data);
        lb_name.text = i.ToString();

    }
}
