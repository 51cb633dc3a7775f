/*
 * Fills the end-of-run screen from ActiveRunData. On enable it picks one of five backgrounds,
 * waits a frame, then writes gold, score, high score, run time and best chain, and spawns award
 * objects for loot and saved villagers. Gold and score start at their pre-bonus values and count
 * up in coroutines. When there are awards or a passed quest it opens the loot modal, whose
 * completion event calls ModalDone, where a beaten high score starts the animation and the timed
 * share panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class endgamescripts : MonoBehaviour {
    public UnityEngine.UI.Text GoldCount;

    public UnityEngine.UI.Text Score;

    public UnityEngine.UI.Text HighScore;

    public UnityEngine.UI.Text Duration;

    public UnityEngine.UI.Text Chain;

    public UnityEngine.UI.Text RunTime;

    public GameObject LootAwardObject;

    public GameObject VillagerObject;

    public GameObject QuestObject;

    public GameObject LootTitle;

    public Transform AwardContainer;

    public GameObject Prisalia;

    public GameObject mainmenu;

    public GameObject runagain;

    public GameObject share;

    public GameObject lootModal;

    public GameObject GoldBar;

    public PlayMakerFSM GPmanager;

    public UnityEngine.UI.Image BGToChange;

    public Sprite IMG01;
    public Sprite IMG02;
    public Sprite IMG03;
    public Sprite IMG04;
    public Sprite IMG05;

    /// <summary>
    /// Holds the background index from 1 to 5 chosen for this showing; highscorepanel reads it to
    /// show the matching share image.
    /// </summary>
    public int PHOTOID;

    /// <summary>
    /// Holds the award objects spawned by the last InitData, which the next InitData destroys and
    /// clears before spawning new ones.
    /// </summary>
    public List<GameObject> awards = new List<GameObject>();


    public bool inModal;

    public GameObject SharePanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        lootModal.SetActive(false);
        // OnModalComplete is static, so the handler is added here and removed in OnDisable;
        // otherwise a hidden end screen would still react when a modal finishes.
        lootmodal.OnModalComplete += ModalDone;
        runagain.SetActive(true);
        StartCoroutine("runInit");
    }

    void OnDisable()
    {
        lootmodal.OnModalComplete -= ModalDone;
        mainmenu.SetActive(false);
        share.SetActive(false);
    }

    IEnumerator runInit()
    {
        // With int bounds the upper value is excluded, so rand is 1 to 5 and every case below can
        // be chosen.
        int rand = UnityEngine.Random.Range(1, 6);

        switch (rand)
        {
            case 1:
                BGToChange.sprite = IMG01;
                break;
            case 2:
                BGToChange.sprite = IMG02;
                break;
            case 3:
                BGToChange.sprite = IMG03;
                break;
            case 4:
                BGToChange.sprite = IMG04;
                break;
            case 5:
                BGToChange.sprite = IMG05;
                break;
        }
        // The share button gets the same id, so the image it shares matches this background.
        share.GetComponent<ShareButton>().photoid = rand;
        PHOTOID = rand;

        yield return null;

        InitData();
    }

    void InitData()
    {
        bool needsaving = false;
        GPmanager.SendEvent("STARTOVER");

        if (awards.Count > 0)
        {
            for (int x = 0; x < awards.Count; x++)
            {
                Destroy(awards[x]);
            }
            awards.Clear();
        }

        Prisalia.SetActive(true);

        LootTitle.SetActive(false);

        if (ActiveRunData.Instance.GoldBonus > 0)
        {
            // Starts from the gold before the bonus; with 120 collected and a bonus of 20 it shows
            // 100, and rungold then counts it up to 120.
            GoldCount.text = (ActiveRunData.Instance.GoldCollected - ActiveRunData.Instance.GoldBonus).ToString();

            StartCoroutine("rungold");
        }
        else
        {
            GoldCount.text = ActiveRunData.Instance.GoldCollected.ToString();
        }

        Score.text = ActiveRunData.Instance.PreBonusScore.ToString("#,##0");

        // The count-up runs only when a bonus lifted Score above PreBonusScore; otherwise the
        // pre-bonus text already written is final.
        if (ActiveRunData.Instance.PreBonusScore < ActiveRunData.Instance.Score)
        {
            StartCoroutine("runscore");
        }

        HighScore.text = ActiveRunData.Instance.HighScore.ToString("#,##0");

        int druation = ActiveRunData.Instance.Duration;

        // Runs longer than 60 seconds show minutes rounded to two decimals, so 90 gives 1.5 min
        // and 100 gives 1.67 min; exactly 60 stays as 60 sec.
        if (druation > 60)
        {
            double rounded = System.Math.Round(druation / 60.0, 2);
            RunTime.text = rounded.ToString() + " min";
        }
        else
        {
            RunTime.text = ActiveRunData.Instance.Duration.ToString() + " sec";
        }

        Chain.text = ActiveRunData.Instance.HighestChain.ToString();

        //Check for vilagers saved and treasures collected this time;
        bool haveawards = false;

        // Any award hides Prisalia and shows the loot title; with none, Prisalia stays visible.
        if (ActiveRunData.Instance.GotLoot)
        {
            haveawards = true;

            LootTitle.SetActive(true);
            Prisalia.SetActive(false);

            for (int x = 0; x < ActiveRunData.Instance.LootIDs.Count; x++)
            {
                // Spawns one award object per loot id under the container, at unit scale and at
                // the container's local origin.
                GameObject award = Instantiate(LootAwardObject);
                award.transform.SetParent(AwardContainer);
                award.transform.localScale = new Vector3(1, 1, 1);
                award.transform.localPosition = Vector3.zero;
                award.GetComponent<LootAward>().Init(ActiveRunData.Instance.LootIDs[x]);
                awards.Add(award);
            }
        }

        if (ActiveRunData.Instance.VillagersSaved > 0)
        {
            haveawards = true;

            LootTitle.SetActive(true);
            Prisalia.SetActive(false);

            GameObject villager = Instantiate(VillagerObject);
            villager.transform.SetParent(AwardContainer);
            villager.transform.localScale = new Vector3(1, 1, 1);
            villager.transform.localPosition = Vector3.zero;
            villager.GetComponent<VillagerSavedAward>().Init(ActiveRunData.Instance.VillagersSaved);
            awards.Add(villager);
        }

        bool hasquest = false;
        // EndRun has already counted this run and passed the quest it met; this must be read
        // before SetNextAchievement moves past it.
        if (AchievementManager.Instance.HasAch)
        {
            hasquest = AchievementManager.Instance.ReturnCurrentAchievement().Passed;
        }

        if (haveawards || hasquest)
        {
            needsaving = true;

            lootModal.SetActive(true);

            // The modal receives the full loot list, the villager count and the quest flag, and
            // queues one entry for each.
            lootModal.GetComponent<lootmodal>().init(ActiveRunData.Instance.LootIDs, ActiveRunData.Instance.VillagersSaved, hasquest);

        }
        // Moves to the next achievement only after the modal was given this one, which its quest
        // entry keeps.
        if (hasquest)
        {
            // When a quest passed, this moves on to the next achievement.
            AchievementManager.Instance.SetNextAchievement();
        }

        GoldBar.SetActive(true);

        StartCoroutine("CheckInSave");
    }

    IEnumerator runscore()
    {
        int currScore = ActiveRunData.Instance.PreBonusScore;

        // Counts up by 100 per frame and stops before overshooting; from 1,000 to 1,250 it shows
        // 1,000 and 1,100, breaks at 1,200 because 1,300 would pass the score, and the final line
        // shows 1,250.
        while (currScore < ActiveRunData.Instance.Score)
        {
            if ((currScore + 100) > ActiveRunData.Instance.Score)
            {
                break;
            }
            else
            {
                Score.text = currScore.ToString("#,##0");
                currScore += 100;
                yield return null;
            }
        }
        Score.text = ActiveRunData.Instance.Score.ToString("#,##0");
    }

    IEnumerator rungold()
    {
        int goldcount = ActiveRunData.Instance.GoldCollected - ActiveRunData.Instance.GoldBonus;

        // Adds one gold per frame, so a bonus of 20 takes 20 frames to reach the total.
        while (goldcount < ActiveRunData.Instance.GoldCollected)
        {
            GoldCount.text = goldcount.ToString();
            goldcount++;

            yield return null;
        }
        GoldCount.text = ActiveRunData.Instance.GoldCollected.ToString();
    }

    /// <summary>
    /// Waits only while both InEndSave and inModal are true; nothing follows the wait.
    /// </summary>
    IEnumerator CheckInSave()
    {
        while (ActiveRunData.Instance.InEndSave && inModal)
        {
            yield return null;
        }

    }

    /// <summary>
    /// Shows the share panel, then waits in real time, which Time.timeScale does not slow, until
    /// the loot modal is inactive or 20 seconds have passed, and hides the panel if it is still
    /// visible.
    /// </summary>
    IEnumerator nhs()
    {
        SharePanel.SetActive(true);
        float nowtime = Time.realtimeSinceStartup;
        while (lootModal.activeInHierarchy && (Time.realtimeSinceStartup - nowtime) < 20f)
        {
            yield return null;
        }

        if (SharePanel.activeInHierarchy)
        {
            SharePanel.SetActive(false);
        }
    }

    void NewHighScore()
    {
        this.GetComponent<Animator>().SetTrigger("newhigh");
    }

    /// <summary>
    /// Runs when the loot modal raises OnModalComplete; the run counts as a new high score only if
    /// its score is strictly greater than the stored high score.
    /// </summary>
    void ModalDone()
    {
        inModal = false;
        if (ActiveRunData.Instance.Score > ActiveRunData.Instance.HighScore)
        {
            NewHighScore();
            StartCoroutine("nhs");
        }
    }
}
