// Stands in for OdinSerializer's DataFormat. Every format here writes the same UTF-8 JSON.
namespace OdinSerializer
{
    public enum DataFormat
    {
        Binary,
        JSON,
        Nodes
    }
}
