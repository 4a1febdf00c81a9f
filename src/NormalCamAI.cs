using UnityEngine;

/// <summary>
/// Camera AI for the gestures: one finger pans over the ground, two fingers zoom along the view and
/// rotate around the vertical axis. Changes are written to the Unity camera in LateUpdate.
/// </summary>
public class NormalCamAI
{
    public enum SurroundState
    {
        NONE,
        Pause,
        Moving,
        NormalSurround,
    }

    private int id;
    private GameCamera cam;
    private NormalCamAIParam param;

    public bool ChangeViewBegin = false;
    public SurroundState CameraSurroundState = SurroundState.NONE;
    public bool PinchBackFlag = true;
    /// <summary>
    /// Sign of the rotation gestures; 0 turns rotation off.
    /// </summary>
    public int rotateFlag = 1;

    private float lookScaleStartDist = 0f;
    private Vector3 position;
    private Quaternion rotation = Quaternion.identity;
    private bool dirty = false;

    public NormalCamAI(int id, GameCamera cam)
    {
        this.id = id;
        this.cam = cam;
    }

    public int ID
    {
        get { return id; }
    }

    public void SetParam(NormalCamAIParam p)
    {
        param = p;
        position = p.positon;
        rotation = p.rotation;
    }

    private float MoveSpeed
    {
        get { return (param != null && param.moveSpeed > 0f) ? param.moveSpeed : 1f; }
    }

    /// <summary>
    /// Starts a new pinch: the next CamLookScale only records its distance.
    /// </summary>
    public void PrepareLookScale()
    {
        lookScaleStartDist = 0f;
    }

    /// <summary>
    /// Moves the camera along its view by the change of the pinch distance (pixels / 100).
    /// </summary>
    public void CamLookScale(float dist)
    {
        if (lookScaleStartDist > 0f)
        {
            float delta = (dist - lookScaleStartDist) / 100f * MoveSpeed;
            position += rotation * Vector3.forward * delta;
            dirty = true;
        }
        lookScaleStartDist = dist;
    }

    public void RotateCam(float deg)
    {
        if (rotateFlag == 0)
        {
            return;
        }
        rotation = Quaternion.Euler(0f, deg * rotateFlag, 0f) * rotation;
        dirty = true;
    }

    /// <summary>
    /// Pans by a ground-plane offset (x, z).
    /// </summary>
    public void CamMove(Vector2 delta)
    {
        position += new Vector3(delta.x, 0f, delta.y);
        dirty = true;
    }

    public void LateUpdate()
    {
        if (dirty && cam.UnityCamera != null)
        {
            cam.UnityCamera.transform.localPosition = position;
            cam.UnityCamera.transform.localRotation = rotation;
        }
        dirty = false;
    }
}
