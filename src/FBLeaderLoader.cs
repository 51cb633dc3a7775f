/*
 * Each time the object is enabled, requests the leader list for the current FB.UserId and
 * deserializes the JSON into LeadersResult rows with Json.NET. It then clears the old rows and
 * instantiates one LeaderPrefab per row under this transform. On a request error the existing rows
 * are left as they are.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Utilities;

public class FBLeaderLoader : MonoBehaviour {

	public GameObject LeaderPrefab;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable() {
		StartCoroutine ("GetList");
	}

	IEnumerator GetList() {
		string url = "http://www.leaderboard-host.example/webapi/ReturnLeaders?fbid="+FB.UserId+"&passcode=YOUR_PASSCODE";
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			LeadersResult[] res = ProcessList(www.text);
			if (transform.childCount>0) {
				foreach (Transform child in transform) {
					GameObject.Destroy(child.gameObject);
				}
			}
			for (int x=0; x < res.Length; x++) {
				GameObject g = GameObject.Instantiate (LeaderPrefab);
				g.transform.SetParent(transform);
				// Rank comes from the server's Row value, not from array order.
				g.GetComponent<FBLeader>().Init(res[x].Row,res[x].LeaderBoardName,res[x].LeaderBoardScore);
				// Yielding after each row spreads instantiation over frames, one row per frame.
				yield return null;
			}
			
		}

	}

	/// <summary>
	/// Malformed JSON, an empty body or a JSON null gives an empty array, so the list is simply
	/// cleared.
	/// </summary>
	LeadersResult[] ProcessList(string txt) {
		
		try {
			LeadersResult[] leadersrows = JsonConvert.DeserializeObject<LeadersResult[]> (txt);
			return leadersrows ?? new LeadersResult[0];
		}
		catch {
			LeadersResult[] leadersrows = new LeadersResult[0];
			return leadersrows;
		}
	}
	
}



/// <summary>
/// Json.NET matches JSON keys to these properties by name; only Row, LeaderBoardName and
/// LeaderBoardScore are displayed.
/// </summary>
[System.Serializable]
public class LeadersResult {

	
	public int Row { get; set;}
	public string LeaderBoardName { get; set;}
	public string LeaderBoardImage { get; set;}
	public int LeaderBoardScore { get; set;}
	public string fbid {get; set;}
}
