/// <summary>
/// Values of WorldEventConfig.effectType named outside the world-event frame.
/// </summary>
public enum EWorldEventType
{
    eWorldEvent_CafeStar = 9,
}
