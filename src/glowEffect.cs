using UnityEngine;

/// <summary>
/// The glow image effect on the main camera; the circle clip transition switches it off while the
/// screen is dark. Nothing is drawn here, so only its enabled state matters.
/// </summary>
public class glowEffect : MonoBehaviour
{
}
