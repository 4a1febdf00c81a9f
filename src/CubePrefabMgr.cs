/// <summary>
/// Keeps cube and trail prefabs in two dictionaries keyed by name, plus the cube prefab names
/// chosen for the local and remote player. Adding a name that is already present throws
/// ArgumentException. Getters return null for unknown names, and a null name throws
/// ArgumentNullException.
/// </summary>
public class CubePrefabMgr
{	
	private System.Collections.Generic.Dictionary<string, UnityEngine.Object> cubePrefabs = new System.Collections.Generic.Dictionary<string, UnityEngine.Object>();
	private System.Collections.Generic.Dictionary<string, UnityEngine.Object> trailPrefabs = new System.Collections.Generic.Dictionary<string, UnityEngine.Object>();

	private string cubePrefabNameForLocalPlayer;
	private string cubePrefabNameForRemotePlayer;

	public void AddPrefab(string name, UnityEngine.Object prefab)
	{
		cubePrefabs.Add(name, prefab);
	}

	public void AddTrail(string name, UnityEngine.Object trail)
	{
		trailPrefabs.Add(name, trail);
	}

	public UnityEngine.Object GetPrefab(string name)
	{
		if (cubePrefabs.ContainsKey(name))
		{
			return cubePrefabs[name];
		}
		else
			return null;
	}

	public UnityEngine.Object GetTrail(string name)
	{
		if (trailPrefabs.ContainsKey(name))
		{
			return trailPrefabs[name];
		}
		else
			return null;
	}

	/// <summary>
	/// Only stores the string; it is not checked against the registered prefabs.
	/// </summary>
	public string CubePrefabNameForLocalPlayer
	{
		get { return cubePrefabNameForLocalPlayer; }
		set { cubePrefabNameForLocalPlayer = value; }
	}

	public string CubePrefabNameForRemotePlayer
	{
		get { return cubePrefabNameForRemotePlayer; }
		set { cubePrefabNameForRemotePlayer = value; }
	}

}
