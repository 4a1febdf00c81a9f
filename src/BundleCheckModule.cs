/// <summary>
/// Groups of bundles that have their own checksum list.
/// </summary>
public enum BundleCheckModule
{
    eBasic,
}
