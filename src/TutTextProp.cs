/*
 * Setters that let other components write the tutorial message and the distance, gold and time
 * labels, and show or hide the message without changing its text.
 */
using UnityEngine;

public class TutTextProp : MonoBehaviour {

    public UnityEngine.UI.Text txt;
    public UnityEngine.UI.Text distlbl;
    public UnityEngine.UI.Text goldlbl;
    public UnityEngine.UI.Text timelbl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetText(string t)
    {
        txt.text = t;
    }

    public void EnableText(bool b)
    {
        txt.enabled = b;
    }

    public void SetDis(string s)
    {
        distlbl.text = s;
    }

    public void SetGold(string s)
    {
        goldlbl.text = s;
    }

    public void SetTime(string s)
    {
        timelbl.text = s;
    }
}
