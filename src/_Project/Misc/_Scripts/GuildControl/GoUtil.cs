/*
 * Runs an action after a delay as a coroutine on a single runner object made on first use. With
 * ignoreTimeScale set, the wait checks unscaled time frame by frame; otherwise it uses a
 * WaitForSeconds. SetActive switches a whole array of objects.
 */
using UnityEngine;
using System;
using System.Collections;

public static class GoUtil {

	class Runner : MonoBehaviour {}
	static Runner runner;

	public static void Delay(Action action, float seconds, bool ignoreTimeScale){
		// A destroyed runner also compares equal to null in Unity, so it is made again here.
		if(runner == null)
			runner = new GameObject("GoUtil").AddComponent<Runner>();
		runner.StartCoroutine(Wait(action, seconds, ignoreTimeScale));
	}

	static IEnumerator Wait(Action action, float seconds, bool ignoreTimeScale){
		if(ignoreTimeScale){
			float end = Time.unscaledTime + seconds;
			while(Time.unscaledTime < end)
				yield return null;
		}else{
			yield return new WaitForSeconds(seconds);
		}
		action();
	}

	public static void SetActive(GameObject[] objects, bool value){
		foreach(GameObject go in objects)
			go.SetActive(value);
	}
}
