/*
 * Collects manipulations during a battle into a replay. Start resets the replay with the current
 * version and the seed and clears the list. GetReplay copies the list collected so far into the
 * replay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayRecorder
{
	public void Start(int randomSeed) {
		Logger.Log("start record " + randomSeed);
		replay = new Replay();
		replay.Version = Replay.CurrentVersion;
		replay.ConfigVersion = Replay.CurrentVersion;
		replay.RandomSeed = randomSeed;
		manipulations.Clear();
	}

	private Replay replay = new Replay();
	private List<Manipulation> manipulations = new List<Manipulation>();

	public void Record(Manipulation manipulation) {
		manipulations.Add(manipulation);
	}

	public Replay GetReplay() {
		if (replay != null) {
			replay.Manipulations = this.manipulations.ToArray();
		}
		return replay;
	}
}
