/*
 * Drives the heart row. H1 to H3 are always in play, and H4 to H8 unlock one per health level from
 * InventorySystem. InitHearts rebuilds the Current list of active slots, and AdjustHearts then
 * shows remaining health across them. Start fills All, so an InitHearts call made before Start
 * sets only H1 to H3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HealthContainer : MonoBehaviour {


	public Sprite Heart, WhiteSkull, BlackSkull;

	public static HealthContainer Instance;

	public Image H1,H2,H3,H4,H5,H6,H7,H8;

	/// <summary>
	/// All holds the lockable slots H4 to H8; Current holds the slots in play this run.
	/// </summary>
	private List<Image> All = new List<Image>();
	private List<Image> Current = new List<Image>();

	private int HeartCount;

	// Use this for initialization
	void Start () {

		All.Add(H4);
		All.Add(H5);
		All.Add(H6);
		All.Add(H7);
		All.Add(H8);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake()
	{
		Instance = this;
		
	}



	public void InitHearts()
	{

        

		Current= new List<Image>();
		// Health level c unlocks that many extra slots; for example c = 2 makes H4 and H5 active
		// for five hearts, while H6 to H8 show black skulls.
		var c = InventorySystem.Instance.CurrentHealthLevel;

		HeartCount = c+3;

		//set defaults
		H1.sprite = Heart;
		H2.sprite = Heart;
		H3.sprite = Heart;
		H1.color = new Color(1f,1f,1f,1f);
		H2.color = new Color(1f,1f,1f,1f);
		H3.color = new Color(1f,1f,1f,1f);

		//reset all lists
		Current.Add(H1);
		Current.Add(H2);
		Current.Add(H3);

		//Do the rest
		for(int i = 0; i < All.Count; i++)
		{
			//See if we should be on
			if(i + 1 <= c)
			{    
				All[i].sprite = Heart;
				All[i].color = new Color(1f,1f,1f,1f);

				Current.Add(All[i]);
			
            
			}
			else
			{
				//default off
				All[i].sprite = BlackSkull;
				// Alpha 0.2 fades the locked slots.
				All[i].color = new Color(1f,1f,1f,0.2f);
			
                
			}



		}

	}

    /// <summary>
    /// Fills the first hcount active slots with hearts and the rest with white skulls; hcount 2
    /// with five slots shows 2 hearts and 3 skulls. Locked slots are not touched, and hcount above
    /// Current.Count shows all hearts.
    /// </summary>
    public void AdjustHearts(int hcount)
    {
        for(int i = 0; i < Current.Count; i++)
        {
            if(hcount > i)
            {
                Current[i].sprite = Heart;
            }
            else
            {
                Current[i].sprite = WhiteSkull;
            }

            Current[i].color = new Color(1f,1f,1f,1f);
        }
    }
}
