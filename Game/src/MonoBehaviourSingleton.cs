/*
 * Gives each subclass T a lazily resolved Instance: an object already in the scene, else a prefab
 * named after T from ResourcesManager, else a new GameObject with T added. Only created objects
 * are marked DontDestroyOnLoad.
 */
using System;
using UnityEngine;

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
					Type type = typeof(T);
					GameObject go = ResourcesManager.InstantiateFromPrefab(name);
					if (go == null)
					{
						go = new GameObject(type.Name);
						instance = (T)go.AddComponent(type);
					}
					else
					{
						// Expects the prefab to carry a T component.
						instance = (T)go.GetComponent(type);
					}
					UnityEngine.Object.DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}
}
