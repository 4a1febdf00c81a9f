/// <summary>
/// Frame for a circular screen-clip animation, whose constructor stores the frame in the static
/// Instance. StartAnim records the direction in the static bDarkScreen. It then activates the
/// CirleScreenClipAnim frame, or, if that frame is already active, calls the wrapper's StartAnim
/// directly.
/// </summary>
public class CircleScreenClipFrame : GUIFrame
{
	public CircleScreenClipFrame(int id) : base(id)
	{
		this.needBlurScene = false;
		this.haveShowAnimation = false;
		this.haveFXAfterShown = false;
		CircleScreenClipFrame.Instance = this;
	}

	public override void Active()
	{
		base.Active();
		base.CallWapperFunction("StartAnim", null);
	}

	public void StartAnim(bool bDarkScreen)
	{
		CircleScreenClipFrame.bDarkScreen = bDarkScreen;
		if (!App.Game.GUIFrameMgr.IsActive(GUIFrameID.CirleScreenClipAnim))
		{
			App.Game.GUIFrameMgr.Active(GUIFrameID.CirleScreenClipAnim);
		}
		else
		{
			base.CallWapperFunction("StartAnim", null);
		}
	}

	public static CircleScreenClipFrame Instance;

	public static bool bDarkScreen;
}
