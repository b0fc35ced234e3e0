using UnityEngine;

public static partial class Scene
{
	static void BuildGuild(GameObject root)
	{
	}
}
