/// <summary>
/// Names one bundle to download. SaveChecksumToDisk merges only elements whose isDownloaded is set.
/// </summary>
public class BundleElement
{
    public string bundleName;
    public string checksum;
    public bool isDownloaded;

    public BundleElement(string name)
    {
        bundleName = name;
        isDownloaded = false;
    }
}
