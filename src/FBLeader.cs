/*
 * Fills one leaderboard row with rank, name and a thousands-separated score, and resets local
 * scale to 1 because parenting can change it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBLeader : MonoBehaviour {
	
	public Text position;
	public Text fname;
	public Text score;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Init(int pos, string name,int _score) {
		position.text = pos.ToString();
		fname.text = name;
		score.text = _score.ToString("#,##0");
		transform.localScale = new Vector3(1f,1f,1f);
		
	}
}
