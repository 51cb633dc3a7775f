// Stands in for the object-pooling add-on (PoolingSystem): inactive copies of each prefab, handed out and taken back.
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem : MonoBehaviour {

	[System.Serializable]
	public class PoolingItems {
		public GameObject prefab;
		public int amount;
	}

	/// <summary>
	/// The pool's items as the scene sets them.
	/// </summary>
	public PoolingItems[] poolingItems = new PoolingItems[0];

	public static PoolingSystem Instance;

	[System.NonSerialized]
	Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	void Awake () {
		Instance = this;
	}

	void Start () {
		foreach (PoolingItems item in poolingItems) {
			if (item != null && item.prefab != null)
				PoolOf(item);
		}
	}

	/// <summary>
	/// A free copy of the item whose prefab is named itemName (a new copy when none is free),
	/// placed, parented under parent and active; null when no item has that name.
	/// </summary>
	public GameObject InstantiateAPS (string itemName, Vector3 position, Quaternion rotation, GameObject parent) {
		PoolingItems item = null;
		foreach (PoolingItems i in poolingItems) {
			if (item == null && i != null && i.prefab != null && i.prefab.name == itemName)
				item = i;
		}
		if (item == null) {
			Debug.LogWarning("PoolingSystem: no pooled item named " + itemName);
			return null;
		}
		List<GameObject> pool = PoolOf(item);
		pool.RemoveAll(g => g == null);
		GameObject copy = pool.Find(g => !g.activeSelf);
		if (copy == null) {
			copy = NewCopy(item);
			pool.Add(copy);
		}
		copy.transform.SetParent(parent == null ? null : parent.transform, false);
		copy.transform.position = position;
		// A zero quaternion (new Quaternion()) is no rotation at all.
		copy.transform.rotation = (rotation.x == 0 && rotation.y == 0 && rotation.z == 0 && rotation.w == 0) ? Quaternion.identity : rotation;
		copy.SetActive(true);
		return copy;
	}

	/// <summary>
	/// Deactivates obj, which puts a pooled copy back into its pool; any other object is only
	/// deactivated.
	/// </summary>
	public static void DestroyAPS (GameObject obj) {
		if (obj != null)
			obj.SetActive(false);
	}

	List<GameObject> PoolOf (PoolingItems item) {
		List<GameObject> pool;
		if (!pools.TryGetValue(item.prefab.name, out pool)) {
			pool = new List<GameObject>();
			pools[item.prefab.name] = pool;
			for (int i = 0; i < item.amount; i++)
				pool.Add(NewCopy(item));
		}
		return pool;
	}

	GameObject NewCopy (PoolingItems item) {
		GameObject copy = (GameObject)Instantiate(item.prefab, transform);
		copy.SetActive(false);
		return copy;
	}
}
