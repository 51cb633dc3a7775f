/*
 * Shows the story's table of contents. On enable it rebuilds a map from armor ID to armor using
 * the inventory, marks the link buttons for pages 2 to 6 as unlocked or locked depending on
 * whether the matching armor is owned, and opens page 1. ShowPage hides all six pages and then
 * shows the requested one. The static Instance and the public ArmorSets map let StoryPage read
 * ownership, so SetPages must have run before a page looks itself up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryContents : MonoBehaviour {

    public GameObject Page1;
    public GameObject Page2;
    public GameObject Page3;
    public GameObject Page4;
    public GameObject Page5;
    public GameObject Page6;
    public Button p1;
    public Button p2;
    public Button p3;
    public Button p4;
    public Button p5;
    public Button p6;
    public Color ButtonAvailable;
    public Color ButtonDisabled;
    public Sprite Check;
    public Sprite Lock;

    /// <summary>
    /// Rebuilt on each enable and keyed by armor ID, so two armors sharing an ID make Add throw.
    /// </summary>
    public Dictionary<int, Armors> ArmorSets;

    /// <summary>
    /// Set in Awake; the last StoryContents to wake is the one other scripts reach.
    /// </summary>
    public static StoryContents Instance;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        SetPages();
    }

    void Reset()
    {
        Page1.SetActive(false);
        Page2.SetActive(false);
        Page3.SetActive(false);
        Page4.SetActive(false);
        Page5.SetActive(false);
        Page6.SetActive(false);
    }

    void SetPages()
    {
        Reset();
        // A fresh map each time, so ownership reflects the inventory at the moment the contents
        // open.
        ArmorSets = new Dictionary<int, Armors>();
        for (int i = 0; i < InventorySystem.Instance.AllArmors.Length; i++)
        {
            ArmorSets.Add(InventorySystem.Instance.AllArmors[i].ID, InventorySystem.Instance.AllArmors[i]);
        }

        // Page n is tied to armor ID n. The indexer throws KeyNotFoundException if the inventory
        // lacks any of IDs 2 to 6. The page 1 button gets no check and keeps its scene setup.
        if (ArmorSets[2].Owned)
        {
            p2.GetComponent<StoryLink>().SetLink(Check, ButtonAvailable);
        }
        else
        {
            p2.GetComponent<StoryLink>().SetLink(Lock, ButtonDisabled);
        }
        if (ArmorSets[3].Owned)
        {
            p3.GetComponent<StoryLink>().SetLink(Check, ButtonAvailable);
        }
        else
        {
            p3.GetComponent<StoryLink>().SetLink(Lock, ButtonDisabled);
        }
        if (ArmorSets[4].Owned)
        {
            p4.GetComponent<StoryLink>().SetLink(Check, ButtonAvailable);
        }
        else
        {
            p4.GetComponent<StoryLink>().SetLink(Lock, ButtonDisabled);
        }
        if (ArmorSets[5].Owned)
        {
            p5.GetComponent<StoryLink>().SetLink(Check, ButtonAvailable);
        }
        else
        {
            p5.GetComponent<StoryLink>().SetLink(Lock, ButtonDisabled);
        }
        if (ArmorSets[6].Owned)
        {
            p6.GetComponent<StoryLink>().SetLink(Check, ButtonAvailable);
        }
        else
        {
            p6.GetComponent<StoryLink>().SetLink(Lock, ButtonDisabled);
        }

        // Page 1 is the default page after each refresh.
        Page1.SetActive(true);
    }

    public void ShowPage(int i)
    {
        Reset();
        // Values outside 1 to 6 leave every page hidden.
        switch (i) {
            case 1:
                Page1.SetActive(true);
                break;
            case 2:
                Page2.SetActive(true);
                break;
            case 3:
                Page3.SetActive(true);
                break;
            case 4:
                Page4.SetActive(true);
                break;
            case 5:
                Page5.SetActive(true);
                break;
            case 6:
                Page6.SetActive(true);
                break;
        }
    }
}
