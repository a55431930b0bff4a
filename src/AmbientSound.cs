/*
 * Triggers the sibling AudioComponent repeatedly, after each random pause between minInterval and
 * maxInterval seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioComponent))]
public class AmbientSound : MonoBehaviour
{
	AudioComponent thisAudio;
    public float minInterval;
    public float maxInterval;

    void Awake()
    {
		thisAudio = GetComponent<AudioComponent>();
	}

	IEnumerator Start()
    {
        // Start runs as a coroutine, so this loop only ends when Unity stops the coroutine.
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
			thisAudio.Execute();
		}
    }
}
