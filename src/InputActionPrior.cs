/// <summary>
/// Order in which input listeners are called; lower values first.
/// </summary>
public enum InputActionPrior
{
    INPUT_OP,
}
