using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's view of the scene camera: it holds the camera AIs by id and lets the active one move
/// the Unity camera.
/// </summary>
public class GameCamera
{
    private Dictionary<int, NormalCamAI> ais = new Dictionary<int, NormalCamAI>();
    private NormalCamAI activeAI;
    private Camera unityCamera;

    /// <summary>
    /// The first registered AI becomes the active one.
    /// </summary>
    public void RegisterAI(NormalCamAI ai)
    {
        ais[ai.ID] = ai;
        if (activeAI == null)
        {
            activeAI = ai;
        }
    }

    public void ActiveCameraAI(int id, NormalCamAIParam p)
    {
        NormalCamAI ai;
        if (ais.TryGetValue(id, out ai))
        {
            activeAI = ai;
            ai.SetParam(p);
        }
    }

    public void UpdateCameraAI(int id, NormalCamAIParam p)
    {
        NormalCamAI ai;
        if (ais.TryGetValue(id, out ai))
        {
            ai.SetParam(p);
        }
    }

    public NormalCamAI CameraAI
    {
        get { return activeAI; }
    }

    public Camera UnityCamera
    {
        get { return unityCamera; }
        set { unityCamera = value; }
    }

    /// <summary>
    /// Uses the scene's main camera until one is set.
    /// </summary>
    public Ray ScreenPointToRay(Vector2 pos)
    {
        Camera c = unityCamera != null ? unityCamera : Camera.main;
        return c.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
    }

    public void LateUpdate()
    {
        if (activeAI != null)
        {
            activeAI.LateUpdate();
        }
    }

    public void Release()
    {
        ais.Clear();
        activeAI = null;
        unityCamera = null;
    }
}
