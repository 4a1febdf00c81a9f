// Stands in for FxPro's EffectsQuality: the quality level of its image effects.
namespace FxProNS
{
    public enum EffectsQuality
    {
        High,
        Normal,
        Fast,
        Fastest
    }
}
