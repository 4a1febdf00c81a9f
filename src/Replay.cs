/*
 * Holds one recorded battle: its version numbers, random seed and manipulation list. Decode
 * rebuilds the manipulations by loading records until the row array is used up.
 * GetManipulationsData gets each manipulation's rows and passes them to
 * PlaybackUtils.CompactToIntsInts, or returns an empty array when no list is set.
 */
using UnityEngine;
using System.Collections.Generic;
        
public class Replay
{
    public const int VersionInitial = 1;
    public const int CurrentVersion = 1;

    public int Version { get; internal set; }
    public int ConfigVersion { get; internal set; }
    public int RandomSeed { get; internal set; }
    private Manipulation[] manipulations;

    public Manipulation[] Manipulations {
        get { return manipulations; } 
        set { manipulations = value; }
    }

    public void Decode(int version, int configVersion, int randomSeed, int[][] manipulationData) 
    {
        this.Version = version;
        this.ConfigVersion = configVersion;
        this.RandomSeed = randomSeed;
        // Must run after Version is assigned, because each Load receives Version.
        InitiateManipulations(manipulationData);
    }

    private void InitiateManipulations(int[][] data) 
    {
        List<Manipulation> manipulationList = new List<Manipulation>();
        int startIndex = 0;
        // Each Load advances startIndex past the rows its record used. A finish record takes two
        // rows, so a two-row array yields one manipulation.
        while (startIndex < data.Length)
        {
            manipulationList.Add(Manipulation.Load(data, ref startIndex, Version));
        }
        manipulations = manipulationList.ToArray();
    }

    public int[][] GetManipulationsData()
    {
        if (manipulations == null) {
            return new int[0][];
        }

        int[][][] arry = new int[manipulations.Length][][];

        for (int i = 0; i < manipulations.Length; i++)
        {
            arry[i] = manipulations[i].GetData();
        }

        return PlaybackUtils.CompactToIntsInts(arry);
    }
}
