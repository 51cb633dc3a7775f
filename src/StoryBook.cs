/*
 * Drives a storybook menu that shows one group of panels at a time: the main page with its legend,
 * the story contents with the first page, or the two toy panels. Each view method first hides
 * every panel through Reset and then enables its own group, so views never overlap. On enable it
 * counts owned armors to fill the page counter, then returns to the main page.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryBook : MonoBehaviour {

    public GameObject MainPage;
    public GameObject Legend;
    public GameObject Contents;
    public GameObject Page1;
    public GameObject Page2;
    public GameObject Page3;
    public GameObject Page4;
    public GameObject Page5;
    public GameObject Page6;
    public GameObject ToysLeft;
    public GameObject ToysRight;
    public Text PageCount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
        // The count starts at one and armor ID 1 is skipped, so that entry counts once whether it
        // is owned or not. For example, owned IDs 1, 2 and 4 give 1 + 2 = 3, shown as "3/6 Pages
        // Collected".
        int count = 1;
        for (int i = 0; i < InventorySystem.Instance.AllArmors.Length; i++)
        {
            if (InventorySystem.Instance.AllArmors[i].ID == 1) { continue; }
            if (InventorySystem.Instance.AllArmors[i].Owned)
            {
                count += 1;
            }
        }
        PageCount.text = count.ToString() + "/6 Pages Collected";
        BackToMain();
    }

    public void BackToMain()
    {
        Reset();
        MainPage.SetActive(true);
        Legend.SetActive(true);
    }

    public void ShowStory()
    {
        Reset();
        Contents.SetActive(true);
        Page1.SetActive(true);
    }

    public void ShowToys()
    {
        Reset();
        ToysLeft.SetActive(true);
        ToysRight.SetActive(true);
    }

    /// <summary>
    /// Hides all eleven panels so each view method can enable only its own.
    /// </summary>
    void Reset()
    {
        MainPage.SetActive(false);
        Legend.SetActive(false);
        Contents.SetActive(false);
        Page1.SetActive(false);
        Page2.SetActive(false);
        Page3.SetActive(false);
        Page4.SetActive(false);
        Page5.SetActive(false);
        Page6.SetActive(false);
        ToysLeft.SetActive(false);
        ToysRight.SetActive(false);
    }

    /// <summary>
    /// Passes the string straight to Application.OpenURL, so a UI button can open the link given as
    /// its event argument.
    /// </summary>
    public void OpenURL(string s)
    {
        Application.OpenURL(s);
    }
}
