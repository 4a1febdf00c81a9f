using System;
using System.Collections.Generic;

/// <summary>
/// One expression of FaceExpressionMgr (set in the inspector): its channel type and the keyframes
/// it plays.
/// </summary>
[Serializable]
public class FaceExpression
{
    // A FaceExpressionMgr.FaceExpressionType value.
    public int type;
    public List<FaceExpressionFrame> expression = new List<FaceExpressionFrame>();
}
