/*
 * Each time it is enabled, fills the quest panel from the current achievement and shows it; when
 * there is no achievement the panel is left as it is. Disabling always hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestWindow : MonoBehaviour {
	public GameObject MainPanel;
	public Text desc;
	public Image progress;
	public Text reward;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		if (AchievementManager.Instance.HasAch) {
			Achievements ac = AchievementManager.Instance.ReturnCurrentAchievement();
			desc.text = ac.Description;
			progress.fillAmount = ac.PercentComplete;
			reward.text = ac.AwardAmount.ToString();
			MainPanel.SetActive(true);
		}
	}

	void OnDisable() {
		MainPanel.SetActive (false);
	}
}
