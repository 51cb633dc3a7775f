/*
 * Opens and closes the gold panel. On opening it sets which offers and texts show from
 * DataManager's multiplier and link flags, and ModalChanged tells listeners each time the panel is
 * shown or hidden.
 */
using UnityEngine;
using System;

public class GoldModal : MonoBehaviour {

	public GameObject Modal;
	public bool IsOpen;
	public GameObject Multiplier;

	public GameObject DaimyoPanelButton, DaimyoPanelText, LinkButton, LinkText, SupportText,spcheader1,spcheader2,AQText,AQText2;

	public static GoldModal Instance;
	
	public static Action<bool> ModalChanged;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// IsOpen mirrors the panel; setOwned runs only on opening, so each open reflects the current
	/// purchase data.
	/// </summary>
	public void ShowModal(bool show)
	{
		Modal.SetActive(show);
		IsOpen = show;

		if (IsOpen)
		{
			setOwned();
		}

		if (ModalChanged != null)
		{
			ModalChanged(show);
		}
	}

	/// <summary>
	/// Chooses one of three layouts: without the multiplier the offer shows; with it and the link
	/// made, DaimyoPanelText shows; with it but no link, LinkButton and AQText2 show.
	/// </summary>
	public void setOwned()
	{
		//catch exceptions because the game crashes starting up sometimes
		try
		{
			if(DataManager.Instance.hasmultiplier)
			{
				Multiplier.SetActive(false);
				SupportText.SetActive(true);
				DaimyoPanelButton.SetActive(false);
				spcheader1.SetActive(false);
				spcheader2.SetActive(true);

				if (DataManager.Instance.MadeAQWLink)
				{
					DaimyoPanelText.SetActive(true);
					LinkButton.SetActive(false);
					LinkText.SetActive(false);
					AQText.SetActive(false);
					AQText2.SetActive(false);
				}
				else
				{
					DaimyoPanelText.SetActive(false);
					LinkButton.SetActive(true);
					LinkText.SetActive(true);
					AQText.SetActive(false);
					AQText2.SetActive(true);
				}
			}
			else
			{
				spcheader1.SetActive(true);
				spcheader2.SetActive(false);
				Multiplier.SetActive(true);
				DaimyoPanelButton.SetActive(true);
				DaimyoPanelText.SetActive(false);
				LinkButton.SetActive(false);
				LinkText.SetActive(true);
				SupportText.SetActive(false);
				AQText.SetActive(true);
				AQText2.SetActive(false);
			}
		}
		catch
		{
			// Any exception, for example from DataManager.Instance or an unassigned object, is
			// logged, and the toggles after it are skipped, which can leave the panel partly
			// updated.
			Debug.Log("gold ui not set");
		}

	}


}
