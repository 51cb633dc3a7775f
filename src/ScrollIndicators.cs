/*
 * Shows the up or down arrow while the scroll view has more content above or below, where a
 * normalizedPosition.y of 1 is the top and 0 is the bottom.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollIndicators : MonoBehaviour {
	public GameObject scrollup;
	public GameObject scrolldown;
	public ScrollRect srect;

	// Use this for initialization
	void Start () {
		srect = GetComponent<ScrollRect> ();

		scrollup.SetActive (false);
		scrolldown.SetActive (false);

		// At y = 0.4 both arrows show; at y = 1 only the down arrow does.
		if (srect.normalizedPosition.y < 1) {
			scrollup.SetActive(true);
		}

		if (srect.normalizedPosition.y > 0) {
			scrolldown.SetActive(true);
		}
	} 
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reads srect's position rather than the value passed in.
	/// </summary>
	public void OnScrollChange(Vector2 pos) {
		if (srect.normalizedPosition.y < 1) {
			scrollup.SetActive(true);
		} else {
			scrollup.SetActive(false);
		}
		
		if (srect.normalizedPosition.y > 0) {
			scrolldown.SetActive(true);
		} else {
			scrolldown.SetActive(false);
		}
	}
}
