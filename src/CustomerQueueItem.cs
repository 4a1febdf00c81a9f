/*
 * Draws a customer queue as a row of overlapping sprites, with the front sprite raised and wearing
 * the avatar of a given character. RefreshUI updates the count label and then takes one of two
 * paths. It builds the row from scratch when no sprites exist, or else trims from the back or
 * appends to match the new count and then repaints the front avatar. Prefabs are loaded once into
 * static fields shared by every instance. Each new sprite gets a depth one lower than the last, so
 * earlier sprites draw on top.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomerQueueItem : MonoBehaviour {

    public UILabel peopleInQueueLb;
    public Transform itemContainer;

    /// <summary>
    /// Sprites in queue order; index 0 is the front customer and is the only one that carries the
    /// avatar.
    /// </summary>
    private List<UISprite> items = new List<UISprite>();
    private static GameObject itemPrefab;
    /// <summary>
    /// The next depth to hand out. It counts down from 100 and is only reset by Awake and by a
    /// fresh build.
    /// </summary>
    private int currentDepth;
    private int nextCustomerID;

    private static GameObject roleImgPrefab;

    void Awake()
    {
        // These prefab fields are static, so only the first instance's Awake loads each prefab.
        if (itemPrefab == null)
        {
            itemPrefab = Resources.Load("UI/CustomerInQueueItem") as GameObject;
        }
        if (roleImgPrefab == null)
        {
            roleImgPrefab = Resources.Load("Prefab/Character2D/roleImgNGUI") as GameObject;
        }
        currentDepth = 100;
    }
    
    public void RefreshUI(int count, int firstCustomerID)
    {
        if (count > 0)
            peopleInQueueLb.text = count + "人排队";
        else
            peopleInQueueLb.text = "无人排队";

        UIUtil.DoTweenScale(peopleInQueueLb.gameObject, 1.2f, 1.0f, 0.3f, 0.5f, 1.0f, null);

        // A fresh build happens only when no sprites exist yet. With no sprites and a count of
        // zero, nothing is built at all.
        if (items.Count == 0 && count > 0)
        {
            currentDepth = 100;
            for (int i = 0; i < count; i++)
            {
                GameObject newItem = GameObject.Instantiate(itemPrefab) as GameObject;
                newItem.transform.parent = itemContainer;
                // Sprites step 5 units right from x = -50, so the third one (i = 2) sits at -40.
                Vector3 pos = new Vector3(-50 + i * 5, 0, 0);
                // Only the front sprite is lifted 5 units and given an avatar image. The image is
                // named "img" so a later refresh can find it.
                if (i == 0)
                {
                    pos.y = 5;
                    Transform avatar = newItem.transform.Find("avatar");
                    if (avatar != null)
                    {
                        GameObject imgObj = GameObject.Instantiate(roleImgPrefab) as GameObject;
                        imgObj.transform.parent = avatar.transform;
                        imgObj.transform.localPosition = new Vector3(-30, 30, 0);
                        imgObj.transform.localScale = new Vector3(0.08f, 0.08f, 1);
                        imgObj.name = "img";
                        var roleImg = imgObj.GetComponent<roleImageNGUINew>();
                        var charater = App.Game.World.GetCharacterByID(firstCustomerID);
                        if (charater != null)
                        {
                            roleImg.SetBodyParts(charater.bodyParam, charater.gender, "");
                        }
                    }
                }
                newItem.transform.localPosition = pos;
                newItem.transform.localScale = new Vector3(1, 1, 1);
                var sprite = newItem.GetComponent<UISprite>();
                sprite.depth = currentDepth;
                --currentDepth;
                items.Add(sprite);
            }
        }
        else if (items.Count > 0)
        {
            // A positive num is how many sprites to add and a negative one how many to remove from
            // the back. With 3 shown and a count of 1, num is -2 and the last two are destroyed.
            int num = count - items.Count;
            if (num < 0)
            {
                for (int i = 0; i < -num; i++)
                {
                    UISprite sprite = items[items.Count - 1];
                    items.Remove(sprite);
                    Destroy(sprite.gameObject);
                }
            }
            else
            {
                bool isFirst = items.Count == 0;
                for (int i = 0; i < num; i++)
                {
                    GameObject newItem = GameObject.Instantiate(itemPrefab) as GameObject;
                    newItem.transform.parent = itemContainer;
                    Vector3 pos = new Vector3(-50 + (i + items.Count) * 5, 0, 0);
                    if (i == 0 && isFirst == true)
                    {
                        pos.y = 5;
                    }
                    newItem.transform.localPosition = pos;
                    newItem.transform.localScale = new Vector3(1, 1, 1);
                    var sprite = newItem.GetComponent<UISprite>();
                    // The depth carries on counting down from where earlier builds stopped, so
                    // appended sprites stay beneath the existing ones.
                    sprite.depth = currentDepth;
                    --currentDepth;
                    items.Add(sprite);
                }
                if (isFirst)
                {
                    Transform avatar = items[0].gameObject.transform.Find("avatar");
                    if (avatar != null)
                    {
                        GameObject imgObj = GameObject.Instantiate(roleImgPrefab) as GameObject;
                        imgObj.transform.parent = avatar;
                        imgObj.transform.localPosition = new Vector3(-30, 30, 0);
                        imgObj.transform.localScale = new Vector3(0.08f, 0.08f, 1);
                        imgObj.name = "img";
                        var roleImg = imgObj.GetComponent<roleImageNGUINew>();
                        var charater = App.Game.World.GetCharacterByID(firstCustomerID);
                        if (charater != null)
                        {
                            roleImg.SetBodyParts(charater.bodyParam, charater.gender, "");
                        }
                    }
                }
            }
            // Whatever the change in count, the front avatar is repainted from firstCustomerID,
            // because the customer at the front may have changed. This relies on the "img" child
            // made when the front sprite was built.
            if (items.Count > 0)
            {
                Transform avatar = items[0].gameObject.transform.Find("avatar");
                if (avatar != null)
                {
                    GameObject imgObj = avatar.Find("img").gameObject;
                    var roleImg = imgObj.GetComponent<roleImageNGUINew>();
                    var charater = App.Game.World.GetCharacterByID(firstCustomerID);
                    if (charater != null)
                    {
                        roleImg.SetBodyParts(charater.bodyParam, charater.gender, "");
                    }
                }
            }
        }
    }
}
