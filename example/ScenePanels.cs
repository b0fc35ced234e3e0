using UnityEngine;

public static partial class Scene
{
	static void BuildPanels(GameObject root)
	{
	}
}
