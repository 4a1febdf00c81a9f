/*
 * Extension methods that list or destroy a GameObject's children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameObjectExtension
{
    public static List<GameObject> GetAllChildren(this GameObject gameObject)
    {
        List<GameObject> result = new List<GameObject>();

        // Enumerating a Transform yields direct children only.
        foreach (Transform transform in gameObject.transform)
        {
            result.Add(transform.gameObject);
        }

        return result;
    }

    public static void RemoveAllChildren(this GameObject gameObject)
    {
        // Destroy is deferred to the end of the frame, so the children remain until then.
        GetAllChildren(gameObject).ForEach(obj => GameObject.Destroy(obj));
    }

    public static void RemoveChildrenWithComponent<T>(this GameObject gameObject) where T : Component
    {
        // GetComponentsInChildren also matches the object itself and descendants at any depth, so
        // the filter keeps the root alive.
        gameObject.GetComponentsInChildren<T>().Where(com => com.gameObject != gameObject).ToList().ForEach(com => GameObject.Destroy(com.gameObject));
    }
}
