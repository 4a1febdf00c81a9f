using UnityEngine;

/// <summary>
/// Holds a single label for a shop effect detail entry.
/// </summary>
public class ShopEffectDetailItem : MonoBehaviour
{
	public UILabel cmdName;

}
