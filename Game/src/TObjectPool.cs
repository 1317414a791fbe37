/*
 * Keeps one pool per T of inactive prefab instances, loaded by T's type name. Get hands out a
 * pooled instance, or a new one if none is idle. Every created object gets a BackToPool callback
 * pointing at Pool, which deactivates it and appends it to the list. Reset makes a new parent
 * GameObject for later instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class TObjectPool<T> where T : TPoolObject<T>
{
    /// <summary>
    /// Created when the type is first used, and the constructor runs Reset, so ResourcesManager
    /// must be usable by then.
    /// </summary>
    private static readonly TObjectPool<T> instance = new TObjectPool<T>();
    
    public static TObjectPool<T> Instance
    {
        get { return instance; }
    }


    private Transform parent;
    private GameObject toInstantiate;
    private List<T> objects = new List<T>();

    private TObjectPool()
    {
        Reset();
    }

    public void Reset()
    {
        // Destroys only the idle, pooled objects; instances already handed out stay alive.
        Clear();
        string type = typeof(T).Name;
        GameObject go = new GameObject("TObjectPool<" + type + ">");
        parent = go.GetComponent<Transform>();
		toInstantiate = ResourcesManager.GetPrefab(type);
    }

    public void Clear()
    {
		for (int i = 0; i < objects.Count; i++)
			if (objects[i] != null)
				GameObject.DestroyImmediate(objects[i].gameObject);
		objects.Clear ();
    }

    private T Create()
    {
        GameObject go = GameObject.Instantiate(toInstantiate);
        T t = go.GetComponent<T>();
        t.transform.parent = parent;
        t.BackToPool = new Action<TPoolObject<T>>(Pool);
        return t;
    }

    public void Reserve(int Count)
    {
        for (int i = 0; i < Count; i++)
        {
            T t = Create();
            t.gameObject.SetActive( false);
            objects.Add(t);
        }
    }

    public T Get()
    {
		// In Unity a destroyed parent compares equal to null, so Get rebuilds the pool and clears
		// its idle objects.
		if (parent == null)
			Reset ();
        if (objects.Count == 0)
        {
            return Create();
        }

        // Takes from the front while Pool appends to the back, so idle objects are reused first
        // in, first out.
        T t = objects[0];
        objects.RemoveAt(0);
        t.gameObject.SetActive(true);
        return t;
    }

    public void Pool(TPoolObject<T> Object)
    {
        Object.gameObject.SetActive(false);
        objects.Add((T)Object);
    }
}
