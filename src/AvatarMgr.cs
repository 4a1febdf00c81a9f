/*
 * Keeps Live2D character portraits in a shared render scene that survives scene loads.
 * SetAvartarChar lazily builds that scene through GetCharAvatarScene, destroys whatever portrait
 * sits in the requested slot, and parents a fresh prefab instance under that slot's placeholder
 * transform. CharPlaceHolders and CharAvatarGOs are indexed by the same slot number, and
 * ClearAvatars destroys the stored portraits.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Live2D的角色用于立绘显示
/// </summary>
public class AvatarMgr
{
    /// <summary>
    /// Slot count. GetCharAvatarScene looks up placeholder names numbered 1 through maxAvatars - 1,
    /// so with 2 only CharPlaceHolder1 is searched.
    /// </summary>
    private const int maxAvatars = 2;
    //角色立绘；
    static GameObject CharAvatarSceneGO = null;
    static List<Transform> CharPlaceHolders = new List<Transform>();
    /// <summary>
    /// Pre-sized with one null per slot so SetAvartarChar can assign by index without adding.
    /// </summary>
    static List<GameObject> CharAvatarGOs = new List<GameObject>() { null, null};

    public static GameObject SetAvartarChar(int type, int idx = 0)
    {
        if (type <= 0)
        {
            Logger.LogError("Error! SetAvartarChar but type is "+type);
            return null;
        }
        GetCharAvatarScene();

        // If the placeholder list is empty (the render prefab is missing or has no placeholders),
        // every index fails here and the call returns null.
        if(idx<0||idx>=CharPlaceHolders.Count)
        {
            return null;
        }
        Transform picLayerTrans = CharPlaceHolders[idx];
        GameObject currCharGo = null;
        if(idx>=0 && idx<CharAvatarGOs.Count)
        {
            currCharGo = CharAvatarGOs[idx];
        }
        // The old portrait in this slot is destroyed and its entry cleared before the new one is
        // created, so a slot holds at most one portrait.
        if (currCharGo != null)
        {
            GameObject.Destroy(currCharGo);
            currCharGo = null;
            CharAvatarGOs[idx] = null;
        }

        currCharGo = CreateCharacterAvatar(type);
        if (currCharGo == null)
        {
            Logger.LogError("charAvatarGO IS null");
            return null;
        }
        currCharGo.transform.parent = picLayerTrans;
        currCharGo.transform.localPosition = Vector3.zero;
        currCharGo.transform.localRotation = Quaternion.identity;
        currCharGo.transform.localScale *= 1;
        currCharGo.transform.localRotation = Quaternion.identity;
        // Layer 2 is set on the root and its direct children only; deeper descendants keep the
        // prefab's layers.
        currCharGo.layer = 2;
        for (int i = 0; i < currCharGo.transform.childCount; i++)
        {
            currCharGo.transform.GetChild(i).gameObject.layer = 2;
        }

        CharAvatarGOs[idx] = currCharGo;
        return currCharGo;
    }

    private static GameObject CreateCharacterAvatar(int type)
    {
        GameObject _prefab = Resources.Load("Prefab/Character2D/live2DChar") as GameObject;
        if (_prefab == null)
        {
            Logger.LogError("cannot find character prefab for " + type);
            return null;
        }
        return GameObject.Instantiate(_prefab);
    }

    private static void GetCharAvatarScene()
    {
        // The first call builds the render scene, marks it to survive scene loads and collects its
        // placeholders once; later calls only reactivate it if it was hidden.
        if (CharAvatarSceneGO == null)
        {
            CharAvatarSceneGO = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Misc/CharAvatarRender") as GameObject);
            if (CharAvatarSceneGO != null)
            {
                GameObject.DontDestroyOnLoad(CharAvatarSceneGO);
                for (int i = 1; i < maxAvatars; i++)
                {
                    Transform trans = CharAvatarSceneGO.transform.Find("CharPlaceHolder" + i);
                    if (trans != null)
                    {
                        CharPlaceHolders.Add(trans);
                    }
                }
            }
        }
        else
        {
            if (CharAvatarSceneGO.activeSelf == false)
            {
                CharAvatarSceneGO.SetActive(true);
            }
        }
    }

    public static void ClearAvatars()
    {
        foreach (var go in CharAvatarGOs)
        {
            GameObject.Destroy(go);
        }
    }
}
