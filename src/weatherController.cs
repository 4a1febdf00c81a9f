using UnityEngine;

/// <summary>
/// Weather effects on the main camera: World.currentWeatherType 1 shows rain, 2 snow, anything
/// else (0 clear or cloudy, 3 clear) neither.
/// </summary>
public class weatherController : MonoBehaviour
{
    public GameObject rainEffect;
    public GameObject snowEffect;

    public void SetWeather(int type)
    {
        if (rainEffect != null)
        {
            rainEffect.SetActive(type == 1);
        }
        if (snowEffect != null)
        {
            snowEffect.SetActive(type == 2);
        }
    }
}
