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

    /// <summary>
    /// The value of id is the number of villagers saved; 1 gives "Villager Saved", and 3 gives
    /// "Villagers Saved" with "You saved 3 Villagers".
    /// </summary>
    public void Init(int id)
    {
        StringBuilder t1 = new StringBuilder();
        StringBuilder d1 = new StringBuilder();

        t1.Append("Villager");

        if (id > 1)
        {
            t1.Append("s");
        }

        t1.Append(" Saved");

        d1.Append("You saved ");
        d1.Append(id.ToString());
        d1.Append(" Villager");
        if (id > 1)
        {
            d1.Append("s");
        }

        this.Desc.text = d1.ToString();
        this.Title.text = t1.ToString();
        // Picks a random head each time; VillagerHeads must not be empty.
        this.Icon.sprite = VillagerHeads[Random.Range(0, VillagerHeads.Count)];
    }
}
