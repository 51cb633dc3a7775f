/*
 * Public hooks that slow or restore the game clock, send events to two PlayMaker FSMs, toggle a
 * camera, play a laugh clip, and start the battle by triggering several animators.
 */
using UnityEngine;

public class kidnappers : MonoBehaviour {

    public Animator BattleUI;
    public Animator TopBar;

    public PlayMakerFSM pm;
    public PlayMakerFSM gm;
    public GameObject cam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void slowdown(float speed)
    {
        // Sets the global time scale, so everything driven by scaled time changes speed until
        // speedup restores it to 1.
        Time.timeScale = speed;
    }

    public void speedup()
    {
        Time.timeScale = 1;
    }

    public void sendevent()
    {
        pm.SendEvent("fade");
    }

    public void StartRun()
    {
        gm.SendEvent("next");
    }

    public void TurnCamOn() {
        cam.SetActive(true);
    }

    public void TurnCamOff() {
        cam.SetActive(false);
    }

    public void PlayLaugh() {
        AudioManager.Instance.PlayClip(18, AudioManager.AudioType.fx, 1);
    }

    public void StartBattle() {
        TurnCamOn();
        // The parent object of pm must carry an Animator; otherwise GetComponent returns null
        // here.
        pm.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("exit");
        BattleUI.SetTrigger("StartBattle");
        TopBar.SetTrigger("StartIntro");
    }
}
