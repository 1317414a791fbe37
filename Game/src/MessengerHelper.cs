/*
 * Persists across scene loads and clears Messenger after each level loads.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour
{
	private void Awake()
	{
		Object.DontDestroyOnLoad(base.gameObject);
	}

	public void OnLevelWasLoaded(int unused)
	{
		Messenger.Cleanup();
	}
}
