using System;

/// <summary>
/// One keyframe of a FaceExpression: on tick time2ChangeTex the material shows cell
/// texIndex2Change of the atlas texture at index texName of FaceExpressionMgr's eye or mouth list.
/// </summary>
[Serializable]
public class FaceExpressionFrame
{
    public int time2ChangeTex;
    public int texIndex2Change;
    public int texName;
}
