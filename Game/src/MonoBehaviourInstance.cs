/*
 * Gives each subclass T a static Instance found with FindObjectOfType on first read and cached; it
 * stays null while no such object exists.
 */
using UnityEngine;

internal class MonoBehaviourInstance<T> : MonoBehaviourBase where T : MonoBehaviourBase
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)Object.FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}

	public static void DestroyInstanceObject()
	{
		Object.Destroy(instance);
	}
}
