/*
 * Shows and hides a shared overlay. Each Show method turns on the fade backdrop plus one panel and
 * raises ShowedModal, and HideModal turns off all four objects and raises ClosedModal.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GeneralModal : MonoBehaviour {

	public GameObject FadeOBJ;
	public GameObject Modal;
	public GameObject Daimyo;
	public GameObject Loading;
	public Text ModalText;
	/// <summary>
	/// Raised after a panel opens or after all panels close; each call checks for null first.
	/// </summary>
	public static System.Action ShowedModal;
	public static System.Action ClosedModal;
	
	public static GeneralModal Instance;


	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowModal(string s)
	{
		FadeOBJ.SetActive(true);
		Modal.SetActive(true);
		ModalText.text = s;

		if(ShowedModal != null)
		{
			ShowedModal();
		}
	}

	public void ShowDaimyo()
	{
		FadeOBJ.SetActive(true);
		Daimyo.SetActive(true);
		
		if(ShowedModal != null)
		{
			ShowedModal();
		}
	}

	public void ShowLoading()
	{
		FadeOBJ.SetActive(true);
		Loading.SetActive(true);
		
		if(ShowedModal != null)
		{
			ShowedModal();
		}
	}
	
	/// <summary>
	/// Hides every panel whatever opened it, so a single call closes any mix of them.
	/// </summary>
	public void HideModal()
	{
		FadeOBJ.SetActive(false);
		Modal.SetActive(false);
		Daimyo.SetActive(false);
		Loading.SetActive(false);

		if (ClosedModal != null)
		{
			ClosedModal();
		}
	}
	
}
