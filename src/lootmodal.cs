using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One entry in the reward queue: loot, quest (id: its achievement's index), or, with both flags
/// false, a villager entry whose id is the count saved.
/// </summary>
public class lootlist {
    public bool isLoot;
    public bool isQuest;
    public int id;
}

/// <summary>
/// Shows each reward of the run one at a time, timeonscreen seconds each, then raises
/// OnModalComplete.
/// </summary>
public class lootmodal : MonoBehaviour {

    public GameObject loot;
    public GameObject villager;
    public GameObject quest;
    public GameObject BGLayer;
    public GameObject Burst;

    public float timeonscreen;

    /// <summary>
    /// Static, so every listener hears any modal finish; the listeners must remove themselves.
    /// </summary>
    public static System.Action OnModalComplete;

    private List<lootlist> mylist;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // A new list on each enable; init adds to it, so init must come after the object is
        // enabled.
        mylist = new List<lootlist>();
        Burst.SetActive(false);
        hidemodals();
    }


    public void init(List<int> lootids, int villagercount, bool hasquest)
    {
        for(int x = 0; x < lootids.Count; x++) {
            mylist.Add(new lootlist() { isLoot = true, id = lootids[x] });
        }

        if (villagercount > 0)
        {
            mylist.Add(new lootlist() { id = villagercount });
        }

        if (hasquest) {
            mylist.Add(new lootlist() { isQuest = true, id = AchievementManager.Instance.CurrentAch });
        }

        // With nothing to show, the coroutine never starts and OnModalComplete is never raised.
        if (mylist.Count > 0)
        {
            StartCoroutine("runawards");
        }
    }

    void RunModal(bool isLoot, int id, bool isquest)
    {
        hidemodals();

        // Quest is checked first, so it wins if an entry sets both flags.
        if (isquest)
        {
            LootAward lm = quest.GetComponent<LootAward>();

            // The entry keeps the achievement that was current at init, as the end screen moves on
            // to the next one at once.
            Achievements a = AchievementManager.Instance.MyAchievements[id];

            lm.InitQuest(a.Description, a.AwardAmount);
            quest.SetActive(true);
        }
        else if (isLoot)
        {
            LootAward lm = loot.GetComponent<LootAward>();
            lm.Init(id);
            loot.SetActive(true);
        }
        else
        {
            VillagerSavedAward lm = villager.GetComponent<VillagerSavedAward>();
            lm.Init(id);
            villager.SetActive(true);
        }
        BGLayer.SetActive(true);
    }

    IEnumerator runawards()
    {
        Burst.SetActive(true);
        for(int x = 0; x < mylist.Count; x++) {
            RunModal(mylist[x].isLoot, mylist[x].id, mylist[x].isQuest);
            yield return new WaitForSeconds(timeonscreen);
            hidemodals();
        }
        Burst.SetActive(false);

        // One frame passes after the last modal hides before listeners hear the modal is complete.
        yield return null;
        if (OnModalComplete != null)
        {
            OnModalComplete();
        }
    }

    public void hidemodals()
    {
        quest.SetActive(false);
        villager.SetActive(false);
        loot.SetActive(false);
        BGLayer.SetActive(false);
    }
}
