using UnityEngine;

// an effect that shows for duration seconds, then deactivates back into the ObjectPool
public class GFX : MonoBehaviour
{
	public float duration = 1f;
	private float timer;

	void OnEnable()
	{
		// Reset on every reuse from the pool, not only on the first spawn.
		timer = 0f;
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= duration)
			gameObject.SetActive(false);
	}
}
