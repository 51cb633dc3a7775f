/*
 * Runs tutorial button prompts alongside PlayMaker state machines. StopTime slows time to nearly
 * zero, SetButton records which button is awaited (1 attack, 2 jump, 3 special), and UsePointer
 * shows a fading-in, bobbing pointer. A press handler acts only when its button matches, then
 * hides the pointers, restores time, broadcasts the matching event and hides the tutorial text.
 * Static wrappers reach the Instance set in Awake, so the object must have woken before they are
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScripts : MonoBehaviour {

    public bool InTutorial = false;

    /// <summary>
    /// 0 means no button is awaited; 1, 2 and 3 match the attack, jump and special handlers.
    /// </summary>
    public int RequiredButton = 0;

    public static TutorialScripts Instance;

    public Image PointerRight;
    public Image PointerSpc;
    public Image PointerLeft;

    public GameObject ContBtn;

    string CurrentTween;
    /// <summary>
    /// Selects which pointer UpdatePointers tints: 1 right, 2 left, 3 special; reset to 0 by
    /// DisablePointers.
    /// </summary>
    int CurrentObj = 0;

    public PlayMakerFSM tutorialtext;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    void Awake()
    {
        TutorialScripts.Instance = this;
    }

    void OnEnable()
    {
        // Each enable starts with no tutorial and no awaited button.
        InTutorial = false;
        RequiredButton = 0;
    }

    public void stopTime()
    {
        DataManager.Instance.pauserun(true);
        // A tiny nonzero scale nearly freezes gameplay; the pointer tweens ignore time scale, so
        // they keep moving.
        Time.timeScale = 0.0000002f;
    }

    public void resumeTime()
    {
        DataManager.Instance.pauserun(false);
        Time.timeScale = 1;
    }

    #region PRESSED BUTTONS

    public void pressedAttack()
    {
        if (RequiredButton == 1)
        {
            // Started by name so the coroutine receives the event name as its single argument.
            StartCoroutine("pressedButtonWait", "PrisaliaAttack");
        }
    }
    public void pressedJump()
    {
        if (RequiredButton == 2)
        {
            StartCoroutine("pressedButtonWait", "PrisaliaJump");
        }
    }
    public void pressedSpecial()
    {
        if (RequiredButton == 3)
        {
            StartCoroutine("pressedButtonWait", "PrisaliaSpecial");
        }
    }

    IEnumerator pressedButtonWait(string s)
    {
        DisablePointers();
        // Pointers are hidden in this frame; time resumes in the next.
        yield return null;
        ResumeTime();
        // After this, further presses no longer match and cannot start the coroutine again.
        RequiredButton = 0;
        yield return new WaitForEndOfFrame();
        // The FSM event is broadcast one end-of-frame after time resumes, and the tutorial text is
        // told to hide one end-of-frame later.
        PlayMakerFSM.BroadcastEvent(s);
        yield return new WaitForEndOfFrame();
        tutorialtext.SendEvent("HIDETUTORIAL");
    }

    public void EnableContinue()
    {
        ContBtn.SetActive(true);
    }

    /// <summary>
    /// The path for prompts that wait on Continue: it hides the pointers and the button, resumes
    /// time, and broadcasts HIDETUTORIAL to every FSM rather than only tutorialtext.
    /// </summary>
    public void pressedContinue()
    {
        DisablePointers();
        ResumeTime();
        RequiredButton = 0;
        ContBtn.SetActive(false);
        PlayMakerFSM.BroadcastEvent("HIDETUTORIAL");
    }

    #endregion

    public void DisablePointers()
    {

	    // iTween.Stop with no arguments stops every running tween in the scene, including the
	    // pointer fade and bob.
	    iTween.Stop();
        CurrentTween = "";
        CurrentObj = 0;
        
        // Colours are reset to opaque white before the pointers are hidden.
        PointerRight.color = new Color(1f, 1f, 1f, 1f);
        PointerLeft.color = new Color(1f, 1f, 1f, 1f);
        PointerSpc.color = new Color(1f, 1f, 1f, 1f);
        PointerLeft.gameObject.SetActive(false);
        PointerSpc.gameObject.SetActive(false);
        PointerRight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows pointer i (1 right, 2 left, 3 special), fades it from alpha 0 to 1 over half a second
    /// through UpdatePointers, and bobs it 40 units down and back every 0.75 seconds in local
    /// space. Other values show no pointer but still start the fade tween.
    /// </summary>
    public void UsePointer(int i)
    {
        // Any earlier tween is stopped first so two pointers never animate at once.
        iTween.Stop();
        Hashtable itweenAlpha = new Hashtable();
        Hashtable itweenPos = new Hashtable();
        Vector3 v = new Vector3();

        switch (i)
        {
            case 1:
                itweenAlpha.Add("name", "pointerRight");
                CurrentTween = "pointerRight";
                PointerRight.gameObject.SetActive(true);
                v = new Vector3(PointerRight.gameObject.transform.localPosition.x, PointerRight.gameObject.transform.localPosition.y - 40, PointerRight.gameObject.transform.localPosition.z);
                break;
            case 2:
                itweenAlpha.Add("name", "pointerLeft");
                CurrentTween = "pointerLeft";
                PointerLeft.gameObject.SetActive(true);
                v = new Vector3(PointerLeft.gameObject.transform.localPosition.x, PointerLeft.gameObject.transform.localPosition.y - 40, PointerLeft.gameObject.transform.localPosition.z);
                break;
            case 3:
                itweenAlpha.Add("name", "pointerSpc");
                CurrentTween = "pointerSpc";
                PointerSpc.gameObject.SetActive(true);
                v = new Vector3(PointerSpc.gameObject.transform.localPosition.x, PointerSpc.gameObject.transform.localPosition.y - 40, PointerSpc.gameObject.transform.localPosition.z);
                break;
        }
        CurrentObj = i;
        itweenAlpha.Add("from", 0f);
        itweenAlpha.Add("to", 1f);
        itweenAlpha.Add("time", .5f);
        itweenAlpha.Add("easetype", iTween.EaseType.linear);
        // iTween calls UpdatePointers on this object with each alpha value.
        itweenAlpha.Add("onupdate", "UpdatePointers");
        itweenAlpha.Add("onupdatetarget", this.gameObject);
        itweenAlpha.Add("ignoretimescale", true);
        itweenPos.Add("position", v);
        itweenPos.Add("time", .75f);
        itweenPos.Add("islocal", true);
        itweenPos.Add("easetype", iTween.EaseType.linear);
        itweenPos.Add("looptype", iTween.LoopType.pingPong);
        itweenPos.Add("ignoretimescale", true);

        iTween.ValueTo(this.gameObject, itweenAlpha);
        switch (i) {
            case 1:
                iTween.MoveTo(PointerRight.gameObject, itweenPos);
                break;
            case 2:
                iTween.MoveTo(PointerLeft.gameObject, itweenPos);
                break;
            case 3:
                iTween.MoveTo(PointerSpc.gameObject, itweenPos);
                break;
        }
    }

    /// <summary>
    /// Starts a new value tween on this object from the given settings.
    /// </summary>
    public void RepeatTween(Hashtable ht)
    {
        iTween.ValueTo(this.gameObject, ht);
    }

    public void UpdatePointers(float f)
    {
        switch (CurrentObj)
        {
            case 1:
                PointerRight.color = new Color(1f, 1f, 1f, f);
                break;
            case 2:
                PointerLeft.color = new Color(1f, 1f, 1f, f);
                break;
            case 3:
                PointerSpc.color = new Color(1f, 1f, 1f, f);
                break;
        }
    }

    public void setButton(int btn)
    {
        RequiredButton = btn;
    }

    public void EnableTutorial(bool b)
    {
        InTutorial = b;
    }

    #region STATIC

    /// <summary>
    /// These static wrappers need Instance to be set; otherwise they throw NullReferenceException.
    /// </summary>
    public static void StopTime()
    {
        TutorialScripts.Instance.stopTime();
    }

    public static void ResumeTime()
    {
        TutorialScripts.Instance.resumeTime();
    }

    public static void StartTutorial()
    {
        TutorialScripts.Instance.InTutorial = true;
    }

    public static void EndTutorial()
    {
        TutorialScripts.Instance.InTutorial = false;
    }

    public static void SetButton(int i)
    {
        TutorialScripts.Instance.setButton(i);
    }

    /// <summary>
    /// Maps 1 to attack, 2 to jump and 3 to special; 4 and any other value do nothing.
    /// </summary>
    public static void PressedButton(int i)
    {
        switch (i)
        {
            case 1:
                TutorialScripts.Instance.pressedAttack();
                break;
            case 2:
                TutorialScripts.Instance.pressedJump();
                break;
            case 3:
                TutorialScripts.Instance.pressedSpecial();
                break;
            case 4:
                break;
        }
    }

    #endregion
}
