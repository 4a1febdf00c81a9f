/*
 * Keeps the first instance across scene loads and destroys every later one in Awake.
 */
using UnityEngine;

public class Immortal : MonoBehaviour
{
	private static int ref_ID = 0;
	private int my_ref_ID;

	void Awake()
	{
		ref_ID += 1;
		my_ref_ID = ref_ID;
		if (my_ref_ID > 1)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}
