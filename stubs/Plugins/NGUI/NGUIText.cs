// Stand-in for NGUI's NGUIText: here only its text alignment names.
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
