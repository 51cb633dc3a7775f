/*
 * Tracks progress through an ordered list of achievements, with one active entry at a time. Init
 * receives the list and selects the first entry not yet passed. CheckCurrentCondition then
 * evaluates only that entry against the current run's totals in ActiveRunData. Callers mark it
 * passed and advance with SetNextAchievement, and ReturnSaveList hands back the same array, with
 * its updated counts and flags. Each Achievements entry adds to its own CurrentCount across calls
 * and caps it at ConditionAmount once met.
 */
using System;
using UnityEngine;


public class AchievementManager : MonoBehaviour
{
    public Achievements[] MyAchievements;

    public int CurrentAch;
    public bool HasAch;

    /// <summary>
    /// Set in Awake; other classes reach the manager through this static field.
    /// </summary>
    public static AchievementManager Instance;

    /// <summary>
    /// Guards CheckCurrentCondition so no entry is evaluated before Init has chosen CurrentAch.
    /// </summary>
    private bool didinit;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// If every entry is already passed, HasAch becomes false and CurrentAch keeps its previous
    /// value (0 on a fresh component). Example: Passed flags true, true, false select index 2.
    /// </summary>
    public void Init(Achievements[] mylist)
    {
        MyAchievements = mylist;
        bool tempHasAch = false;

        for (int i = 0; i < MyAchievements.Length; i++)
        {
            if (!MyAchievements[i].Passed)
            {
                CurrentAch = i;
                tempHasAch = true;
                break;
            }
        }
        didinit = true;
        HasAch = tempHasAch;
    }

    public bool CheckCurrentCondition()
    {
        // While DataManager reports a first run with achievements hidden, nothing is evaluated, so
        // no progress is counted.
        if (DataManager.Instance.firstrun && !DataManager.Instance.showAch)
        { return false; } 
        if (MyAchievements.Length > 0)
        {
            // CheckCondition also adds the run's totals to the entry's count, so this call changes
            // state as well as reading it.
            return didinit ? MyAchievements[CurrentAch].CheckCondition() : false;
        }
        return false;
    }

    public void SetCurrentToPassed()
    {
        MyAchievements[CurrentAch].Passed = true;
    }

    public Achievements ReturnCurrentAchievement()
    {
        return MyAchievements[CurrentAch];
    }

    /// <summary>
    /// Steps exactly one index forward without checking Passed. Past the end it only clears HasAch,
    /// leaving CurrentAch on the last entry.
    /// </summary>
    public void SetNextAchievement()
    {
       
        if (CurrentAch + 1 < MyAchievements.Length)
        {
            CurrentAch++;
            HasAch = true;
        }
        else
        {
            HasAch = false;
        }
    }
    public AchievementList ReturnSaveList()
    {
        AchievementList list = new AchievementList();
        // The list holds the same array, so later progress on these entries shows in the returned
        // object too.
        list.MyList = MyAchievements;
        return list;
    }
}

[Serializable]
public class Achievements
{
    public int ID; //The ID of this achievement

    public string Description;  // A text description

    public int AwardAmount; // the amount of money you win for completing this.

    public ConditionType CType; // The enemy type, or a way to track gameplay events

    public ConditionArmor CArmor; // The armor you have to have equipped to complete the achievement, if used

    public int ConditionAmount; // The requirement to complete

    public int CurrentCount; // count for this current achievement

    public bool Passed; // has been passed

    public float PercentComplete
    {
        // Float ratio of progress, for example 3 of 10 gives 0.3. It stays at 1.0 once the count
        // is capped. A ConditionAmount of zero yields float infinity or NaN rather than an
        // exception.
        get {return (float)CurrentCount / (float)ConditionAmount; }
    }

    public bool CheckCondition()
    {
        // Armor None matches any equipment. Otherwise the enum's integer value must equal
        // InventorySystem's EquippedArmor.
        bool hasarmor = (CArmor == ConditionArmor.None) ? true : ((int)CArmor == InventorySystem.Instance.EquippedArmor) ? true : false;

        bool conditionMet = false;

        int val = (int)CType;

        if (hasarmor)
        {
            // Negative CType values name run-wide statistics, and zero and above go through the
            // enemy lookup below.
            if (val < 0)   // Gameplay  events
            {
                // A negative value that matches no case leaves the count unchanged and returns
                // false.
                switch (val)
                {
                    case (int)ConditionType.Attack:
                        // Every case follows the same pattern: add the run's total, test the
                        // threshold, then clamp. Example: count 7 plus 5 with amount 10 gives 12,
                        // which is met and stored as 10.
                        CurrentCount += ActiveRunData.Instance.AttacksPressed;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Distance:
                        CurrentCount += ActiveRunData.Instance.Distance;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Duration:
                        CurrentCount += ActiveRunData.Instance.Duration;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Hit:
                        CurrentCount += ActiveRunData.Instance.HitsRecieved;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Jump:
                        CurrentCount += ActiveRunData.Instance.JumpsPressed;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Souls:
                        CurrentCount += ActiveRunData.Instance.SoulsCollected;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Villagers:
                        CurrentCount += ActiveRunData.Instance.VillagersSaved;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                    case (int)ConditionType.Score:
                        CurrentCount += ActiveRunData.Instance.Score;
                        conditionMet = CurrentCount >= ConditionAmount;
                        CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
                        break;
                }
            }
            else
            {
                // The CType value is mapped through EnemyLookup to an index into the run's enemy
                // collection, and that entry's Kills are added, tested and clamped the same way.
                CurrentCount += ActiveRunData.Instance.Enemies.EnemyCollection[(int)ActiveRunData.Instance.EnemyLookup[val]].Kills;
                conditionMet = CurrentCount >= ConditionAmount;
                CurrentCount = (conditionMet) ? ConditionAmount : CurrentCount;
            }

        }
        else
        {
            // With the wrong armor nothing is added and the method returns false.
            Debug.Log("not correct armor");
        }

        return conditionMet;
    }
}
