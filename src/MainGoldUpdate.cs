/*
 * Shows gold in a UI Text through the static setgold delegate: each enabled instance subscribes,
 * gets the current InventorySystem gold on enable, and UpdateGold pushes new totals to every
 * subscriber.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MainGoldUpdate : MonoBehaviour
{
    public Text GoldText;
    public static MainGoldUpdate Instance;

    public static System.Action<int> setgold;


		// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


    void OnEnable()
    {
        setgold += updategold;
        if (InventorySystem.Instance != null)
        {
            setgold(InventorySystem.Instance.Gold);
        }
    }

    void OnDisable()
    {
        setgold -= updategold;
    }

    void Awake()
    {
        Instance = this;
    }

    public static void UpdateGold(int gold)
    {
        if (setgold != null)
        {
            setgold(gold);
        }
    }

    void updategold(int gold)
    {
        if (GoldText != null)
        {
            // The "#,##0" format groups thousands, e.g. 1234567 becomes 1,234,567 under a
            // comma-grouping culture.
            GoldText.text = gold.ToString("#,##0");
        }
    }
}
