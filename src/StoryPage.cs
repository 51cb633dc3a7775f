/*
 * Shows either a page's content or its lock panel each time the page is enabled, depending on
 * whether the armor with this page's id is owned in StoryContents' map.
 */
using UnityEngine;

public class StoryPage : MonoBehaviour {

    public int id;
    public GameObject Content;
    public GameObject Locked;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
        Reset();
    }

    public void SetContent(int i)
    {
        // Needs StoryContents.Instance set and its map built and holding this id; otherwise the
        // lookup throws.
        if (StoryContents.Instance.ArmorSets[i].Owned)
        {
            Content.SetActive(true);
            Locked.SetActive(false);
        }
        else
        {
            Content.SetActive(false);
            Locked.SetActive(true);
        }
    }

    public void Reset()
    {
        Content.SetActive(false);
        Locked.SetActive(false);
        SetContent(this.id);
    }
}
