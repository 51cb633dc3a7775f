/*
 * Fills an award panel for a number of saved villagers: it builds the title and description, adds
 * a plural s when the count is above one, and shows a random villager head.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class VillagerSavedAward : MonoBehaviour {

    public Image Icon;
    public Text Title;
    public Text Desc;
    public List<Sprite> VillagerHeads = new List<Sprite>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(int id)
    {
        StringBuilder titleText = new StringBuilder();
        StringBuilder descText = new StringBuilder();

        titleText.Append("Villager");

        // Only counts above one are plural: 1 gives "Villager Saved", while 3 gives "Villagers
        // Saved" and "You saved 3 Villagers"; 0 stays singular.
        if (id > 1)
        {
            titleText.Append("s");
        }

        titleText.Append(" Saved");

        descText.Append("You saved ");
        descText.Append(id.ToString());
        descText.Append(" Villager");
        if (id > 1)
        {
            descText.Append("s");
        }

        this.Desc.text = descText.ToString();
        this.Title.text = titleText.ToString();
        // Integer Random.Range excludes its upper bound, so any head in the list can be picked; an
        // empty list throws.
        this.Icon.sprite = VillagerHeads[Random.Range(0, VillagerHeads.Count)];
    }
}
