using System;
using UnityEngine;

/// <summary>
/// Lookup order: an existing object, then a prefab named after the type, then a new empty
/// GameObject. The created object persists across scene loads.
/// </summary>
internal class MonoBehaviourSingleton<T> : MonoBehaviourBase where T : MonoBehaviourBase
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)UnityEngine.Object.FindObjectOfType(typeof(T));
				if (instance == null)
				{
					string name = typeof(T).Name;
					Type typeFromHandle = typeof(T);
					GameObject gameObject = ResourcesManager.InstantiateFromPrefab(name);
					if (gameObject == null)
					{
						gameObject = new GameObject(typeFromHandle.Name);
						instance = (T)gameObject.AddComponent(typeFromHandle);
					}
					else
					{
						// Assumes the prefab carries a T component; if it doesn't, instance stays
						// null and the lookup runs again on the next access.
						instance = (T)gameObject.GetComponent(typeFromHandle);
					}
					UnityEngine.Object.DontDestroyOnLoad(gameObject);
				}
			}
			return instance;
		}
	}
}
