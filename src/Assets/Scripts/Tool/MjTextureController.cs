/*
 * Holds a list of SpriteRenderer references, empty until something fills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MjTextureController : MonoBehaviour
{
	public List<SpriteRenderer> wallrenderers = new List<SpriteRenderer>();
}
