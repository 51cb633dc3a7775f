/*
 * Each time the object is enabled it grants a random gold amount, saves, and counts the amount up
 * on the label one frame at a time.
 */
using UnityEngine;
using System.Collections;

public class dailybonus : MonoBehaviour {

    public UnityEngine.UI.Text AmountText;

    private bool isrunning;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnEnable()
    {
        // The int overload excludes the upper bound, so the bonus is 50 to 150 inclusive.
        int goldAmount = UnityEngine.Random.Range(50, 151);

        InventorySystem.Instance.Gold += goldAmount;

        DataManager.Instance.SaveData(6);

        StartCoroutine("runtext", goldAmount);
    }

    private void OnDisable()
    {
        // isrunning is true only while runtext is counting, so the coroutine is stopped only when
        // it is still running.
        if (isrunning) {
            StopCoroutine("runtext");
            isrunning = false;
        }
    }

    IEnumerator runtext(int amount) {
        isrunning = true;
        // x rises by two each frame, one step before the yield and one after; for amount 5 the
        // label shows +0, +2 and +4, then the loop exits at 6 and the final line shows +5.
        int x = 0;
        while (x <= amount)
        {
            AmountText.text = "+" + x.ToString();
            x++;
            yield return null;
            x++;
        }
        AmountText.text = "+" + amount.ToString();
        isrunning = false;
    }
}
