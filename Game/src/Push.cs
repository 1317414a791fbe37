/*
 * MonoBehaviour whose constructor, Start and Update have empty bodies.
 */
using UnityEngine;
using System.Runtime;

public class Push : MonoBehaviour
{
    public Push()
    {
    }

    void Start() 
    {
	
    }

    private void Update()
    {

    }
}
