/*
 * Keeps the object across scene loads only when the flag is true.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static void DontDestroyOnLoad(this GameObject go, bool value)
	{
		if (value) Object.DontDestroyOnLoad(go);
	}
}
