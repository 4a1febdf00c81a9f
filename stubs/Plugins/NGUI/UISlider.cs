// Stand-in for NGUI's UISlider: a progress bar the player can drag; the value is the bar's.
public class UISlider : UIProgressBar
{
}
