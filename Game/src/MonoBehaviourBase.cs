/*
 * Caches the Transform and Renderer from GetComponent on first read, hiding MonoBehaviour's own
 * properties; a destroyed cached component compares equal to null and is fetched again.
 */
using UnityEngine;

internal class MonoBehaviourBase : MonoBehaviour
{
	private Transform _transform;

	private Renderer _renderer;

	public new Transform transform
	{
		get
		{
			if (_transform == null)
			{
				_transform = GetComponent<Transform>();
			}
			return _transform;
		}
	}

	public new Renderer renderer
	{
		get
		{
			if (_renderer == null)
			{
				_renderer = GetComponent<Renderer>();
			}
			return _renderer;
		}
	}
}
