/*
 * Share status panel: enabling it hides the image and shows placeholder text, init shows a sprite
 * with a caption, and SetText replaces only the caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareScreen: MonoBehaviour {
	public Image ShareImage;
	public Text ShareScore;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		ShareImage.gameObject.SetActive (false);
		ShareScore.text = "Preparing Image";
	}

	public void init(Sprite img, string score) {
		ShareImage.gameObject.SetActive (true);
		ShareImage.sprite = img;
		ShareScore.text = score;
	}

	public void SetText(string s) {
		ShareScore.text = s;
	}
}
