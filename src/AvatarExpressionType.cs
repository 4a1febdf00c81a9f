/// <summary>
/// Expression of a dialogue portrait (scenario line expressionType), in CharAnim2D.ExpressionType
/// order.
/// </summary>
public enum AvatarExpressionType
{
    NORMAL = 0,
}
