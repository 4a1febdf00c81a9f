/*
 * Marks one seat with its entry and exit iTween paths, their durations, an id and an occupied
 * flag.
 */
using UnityEngine;

/// <summary>
/// 客人座位需求。
/// </summary>
public class SceneSlot : MonoBehaviour {
	public iTweenPath in_path;
	public iTweenPath out_path;
	[HideInInspector]
	public bool bTaken;
	
	public int slotID;
	
	public float in_duration = 5;
	public float out_duration = 5;
}
