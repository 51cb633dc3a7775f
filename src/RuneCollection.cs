/*
 * Shows the current run's collected runes as six images. SetRunes makes the first RuneCount images
 * opaque and fades the rest, and Reset fades them all. The list is built in Start, so both methods
 * need Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RuneCollection : MonoBehaviour
{
	public Image Rune1;
	public Image Rune2;
	public Image Rune3;
	public Image Rune4;
	public Image Rune5;
	public Image Rune6;
	List<Image> Runes;
	public static RuneCollection Instance;

	// Use this for initialization
	void Start ()
	{
		Runes = new List<Image>();
		Runes.Add(Rune1);
		Runes.Add(Rune2);
		Runes.Add(Rune3);
		Runes.Add(Rune4);
		Runes.Add(Rune5);
		Runes.Add(Rune6);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void Awake() {
		Instance = this;
	}

	public void Reset() {
		for (int i = 0; i < Runes.Count; i++) {
			// An alpha of 0.26 gives the faded, not-collected look that SetRunes also uses.
			Runes[i].color = new Color(1f,1f,1f, 0.26f);
		}
	}

	public void SetRunes() {
		int numRunes = ActiveRunData.Instance.RuneCount;

		for (int i = 0; i < Runes.Count; i++) {
			// With RuneCount 2, images 0 and 1 are opaque and 2 to 5 are faded; any count of six
			// or more lights all of them.
			if(i < numRunes) {
				Runes[i].color = new Color(1f,1f,1f, 1f);
			} else {
				Runes[i].color = new Color(1f,1f,1f, 0.26f);
			}
		}
	}
}
