using UnityEngine;
using UnityEngine.UI;

public class StoryLink : MonoBehaviour {

    public Image btn;
    public Image img;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Sets the icon sprite and tints the button background; StoryContents passes Check with the
    /// available colour or Lock with the disabled colour.
    /// </summary>
    public void SetLink(Sprite sp, Color c)
    {
        img.sprite = sp;
        btn.color = c;
    }
}
