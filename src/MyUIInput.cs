/// <summary>
/// The game's text input field (debug tool); it adds nothing to NGUI's UIInput.
/// </summary>
public class MyUIInput : UIInput
{
}
