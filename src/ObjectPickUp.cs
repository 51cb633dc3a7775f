using UnityEngine;

public class ObjectPickUp : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void ItemRecieved (int i)
		{
				DataManager.ItemRecieved (i);
				killobject ();
		}

		public void killobject ()
		{
			// Hands the object back to HyperPoolingSystem instead of calling Destroy.
			HyperPoolingSystem.Instance.RemoveItem(gameObject);
		}

		public void MagnetItem (string s)
		{
			// The new item is created at this position before this object is removed.
			HyperPoolingSystem.Instance.CreateItem(s,transform.position);
				killobject ();
		}
}
