/*
 * Posts a score image to Facebook. ShareImage logs in first when needed, then senddata downloads
 * an image made for photoid and the score, shows it on the share screen and uploads it as a PNG to
 * me/photos. RunShareEnd closes the screen at once for generic shares; otherwise it shows the
 * result text for 1.5 seconds before closing. inshare blocks overlapping shares and is cleared on
 * each exit path.
 */
using UnityEngine;
using System.Collections;
using Facebook;

public class FBShareResult {
	public bool IsSuccess;
	public string Txt;
}

public class ShareButton : MonoBehaviour {
	public int photoid;
	public GameObject sharescreen;
	public GameObject hspanel;
	bool inshare = false;
	public bool isGeneric;

	void Start() {
	}

	void Update() {
	}

	public void ShareImage() {
        if (FB.IsLoggedIn) {
			StartCoroutine("senddata");
		} else {

			// The handler removes itself when called, so each login attempt delivers at most one
			// share, and a failed login shares nothing.
			FBManager.Instance.RanFBLogin += RecieveLogin;
			FBManager.Instance.Login();
		}
	}

	void RecieveLogin(FBStatus stat) {
		FBManager.Instance.RanFBLogin -= RecieveLogin;
		if (stat.IsLoggedIn) {
			StartCoroutine("senddata");
		}
	}

	IEnumerator senddata() {
		if (!inshare) {
			inshare = true;
			sharescreen.SetActive(true);
			// Generic shares use the best score; others use the current run's score.
			int score = isGeneric ? RunHistory.Instance.HighScore : ActiveRunData.Instance.Score;
			// The score gets thousands separators, so 12345 is sent as "12,345".
			string url = "http://www.shareimages.example/webapi/GetShareImage?id=" + photoid.ToString() + "&score=" + score.ToString("#,##0");

			WWW www = new WWW(url);
			yield return www;
			
			if(string.IsNullOrEmpty(www.error)) {
				if(www.texture != null) {
					// The sprite rectangle assumes a texture of at least 1024 by 1024.
					Sprite s = Sprite.Create (www.texture, new Rect (new Vector2 (0.0f, 0.0f), new Vector2 (1024,1024)), Vector2.zero);
					sharescreen.gameObject.GetComponent<ShareScreen>().init(s, "Sending Image");
					Texture2D texture = www.texture;               
					byte[] screenshot = texture.EncodeToPNG();             
					WWWForm wwwForm = new WWWForm();             
					wwwForm.AddBinaryData("image", screenshot, "UndeadAssault.png");
					Debug.Log("downloaded texture and created form fields");
					FB.API("me/photos", HttpMethod.POST, result => {

						if(result.Error == null) {
							RunShareEnd(true, "Image Uploaded");
						} else {
							RunShareEnd(false, "Error: " + result.Error);
						}
						// On this path inshare is cleared only once Facebook's callback runs.
						inshare = false;
					}, wwwForm);
				} else {	
					Debug.Log("Error: Empty Texture");
					RunShareEnd(false, "Error: Generating Image");
					inshare = false;
				}
			} else {
				Debug.Log("Error: " + www.error);
				RunShareEnd(false, "Error: " + www.error);
				inshare = false;
			}
		}
	}

	public void RunShareEnd(bool isSuccess, string txt) {
		if (isGeneric) {
			sharescreen.SetActive(false);
		} else {
			FBShareResult result = new FBShareResult {
				IsSuccess = isSuccess,
				Txt = txt
			};
			StartCoroutine("runShareEnd", result);
		}
	}

	IEnumerator runShareEnd(FBShareResult result) {

		sharescreen.gameObject.GetComponent<ShareScreen>().SetText(result.Txt);
		yield return new WaitForSeconds (1.5f);
		sharescreen.SetActive(false);
		// hspanel is optional and only hidden when assigned.
		if (hspanel != null) {
			hspanel.SetActive(false);	
		}
	}
}
