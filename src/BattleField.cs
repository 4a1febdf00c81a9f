/*
 * Battle-field lifecycle hooks, where only Clear acts, by writing a log message.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleField
{
	public void Initialize()
	{

	}

	public void Clear()
	{
		Logger.Log("clear battle field");
	}

	public void Update()
	{

	}
}
