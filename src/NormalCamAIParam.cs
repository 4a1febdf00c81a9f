using UnityEngine;

/// <summary>
/// Start view and speeds handed to a NormalCamAI.
/// </summary>
public class NormalCamAIParam
{
    public Vector3 positon;
    public Quaternion rotation;
    public float near;
    public float far;
    public float middleSize;
    public float AutoMoveSpeed;
    public float moveSpeed;
    public bool movingIn;
}
