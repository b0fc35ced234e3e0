/*
 * Gives the default portrait, loading it from Resources on each read.
 */
using UnityEngine;

public class MjFriend : MonoBehaviour
{
	public static Texture DefaultPortrait { get { return Resources.Load("SVN_Art_PNG/Alto_Head") as Texture; } }
}
