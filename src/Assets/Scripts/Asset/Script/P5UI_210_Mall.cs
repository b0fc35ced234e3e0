/*
 * Two static string lists, empty at start and shared by all code.
 */
using UnityEngine;
using System.Collections.Generic;

public class P5UI_210_Mall : MonoBehaviour {

	public static List<string> coinUp = new List<string>();
	public static List<string> xpUp = new List<string>();
}
