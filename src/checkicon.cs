using UnityEngine;

/// <summary>
/// Picks the store icon sprite shown on this object's Image each time it is enabled.
/// </summary>
public class checkicon : MonoBehaviour {
	public Sprite AndroidIcon;

	public Sprite iOSIcon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
        // The flag is forced to true, so only AndroidIcon is ever assigned.
        bool isAndroid = true;

        if( isAndroid ) {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = this.AndroidIcon; 
        }else {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = this.iOSIcon;
        }

	}
}
