using UnityEngine;

/// <summary>
/// One cube of the switching transition (SwitchingUIFrameWrapper), which sets its colour, its
/// first-step delay and whether it is destroyed after flying. Nothing in the game starts the flight
/// (the wrapper's FadeIn and FadeOut are empty).
/// </summary>
public class UIObjectFly : MonoBehaviour
{
    /// <summary>
    /// Number of cubes in the current transition.
    /// </summary>
    public static int AllCountInGroup;

    public bool bDestoryAfterComplete = true;
    public float delay_of_step_one;

    public void SetColor(Color color)
    {
        GetComponent<UISprite>().color = color;
    }
}
