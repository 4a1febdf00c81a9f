/*
 * Writes a T to a stream and reads one back with a fresh BinaryFormatter per call; the read casts,
 * so a different stored type throws.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


public class DataSerializer<T>
{
    public static void Serialize(Stream stream, T obj)
    {
        BinaryFormatter format = new BinaryFormatter();
        format.Serialize(stream, obj);
    }

    public static T Deserialize(Stream stream)
    {
        BinaryFormatter format = new BinaryFormatter();
        return (T)format.Deserialize(stream);
    }
}
