using System.Collections.Generic;

/// <summary>
/// Helpers that turn replay records into int rows and back. A saved PlaybackData keeps the rows
/// flat in manipulationsData, each row written as its length followed by its values.
/// </summary>
public static class PlaybackUtils
{
    /// <summary>
    /// Returns a new array with row added after the existing rows.
    /// </summary>
    public static int[][] AppendArray(int[][] rows, int[] row)
    {
        int[][] result = new int[rows.Length + 1][];
        rows.CopyTo(result, 0);
        result[rows.Length] = row;
        return result;
    }

    /// <summary>
    /// Joins the rows of each record into one list of rows, keeping their order.
    /// </summary>
    public static int[][] CompactToIntsInts(int[][][] records)
    {
        List<int[]> rows = new List<int[]>();
        foreach (int[][] record in records)
        {
            rows.AddRange(record);
        }
        return rows.ToArray();
    }

    /// <summary>
    /// Rebuilds the replay of a saved session from its flat, length-prefixed rows.
    /// </summary>
    public static Replay Decode(PlaybackData data)
    {
        List<int[]> rows = new List<int[]>();
        List<int> flat = data.manipulationsData;
        int i = 0;
        while (i < flat.Count)
        {
            int len = flat[i++];
            rows.Add(flat.GetRange(i, len).ToArray());
            i += len;
        }
        Replay replay = new Replay();
        replay.Decode(data.versionId, data.configVersionId, data.randomSeed, rows.ToArray());
        return replay;
    }
}
