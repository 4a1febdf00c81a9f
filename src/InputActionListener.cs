/// <summary>
/// A receiver of input actions; it is called only while active.
/// </summary>
public class InputActionListener
{
    public bool active;
    public InputActionListener.OnInputAction callBack;
    public InputActionPrior prior;

    public delegate void OnInputAction(InputAction action);
}
