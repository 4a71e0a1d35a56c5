/*
 * Switches off emission on all child particle systems when enabled; one frame later it switches it
 * back on and replays each system with its children.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in systems)
		{
		    ps.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}
	IEnumerator WaitFrame()
	{
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}
