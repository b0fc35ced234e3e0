/*
 * Reuses pooled objects by name. RegisterObj loads the prefab from Resources at path + name and
 * starts an empty list; GetObj hands back an inactive instance or clones a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;
	Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
	Dictionary<string, List<GameObject>> m_Pool = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	public void RegisterObj<T>(string name, string path) where T : Component
	{
		m_Prefabs[name] = Resources.Load(path + name) as GameObject;
		m_Pool[name] = new List<GameObject>();
	}

	// an inactive pooled instance, else a new clone of the prefab; returned active
	public T GetObj<T>(string name) where T : Component
	{
		// An object counts as free once deactivated, as GFX does when its time runs out. A name
		// never registered throws KeyNotFoundException.
		GameObject obj = m_Pool[name].Find(o => !o.activeSelf);
		if (obj == null)
		{
			obj = Instantiate(m_Prefabs[name]);
			obj.transform.parent = transform;
			m_Pool[name].Add(obj);
		}
		obj.SetActive(true);
		return obj.GetComponent<T>();
	}
}
