/*
 * Sends game telemetry to Unity Analytics through a scene singleton. Awake stores the component in
 * the static Instance, and the static Send* wrappers forward to instance methods that turn enum
 * values into event names and parameter dictionaries. Screen changes go out as a "Screens" custom
 * event and timing markers as "appTime" with whole seconds since startup. Gameplay events go
 * through Sendevent, which sends purchases to Analytics.Transaction and everything else as a
 * custom event. Start and OnApplicationQuit bracket the session with StartApp and EndApp markers,
 * and the wrappers read Instance, so they need Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;


public class GAnalytics : MonoBehaviour {



	/// <summary>
	/// Upgrade targets for Sendevent; Armors defers to ArmorUpgrades for the item label, and None
	/// is what callers pass when there is no item.
	/// </summary>
	public enum ItemUpgrades
	{
		Gold,
		Life,
		Specials,
		Magnet,
		Shield,
		Items,
		Runes,
		Armors,
		None
	}
	public enum ArmorUpgrades
	{
		Darkknight,
		Paladin,
		Armored,
		Dead,
		None
	}


	/// <summary>
	/// Chooses the outer branch in Sendevent, and with it the custom event name or the transaction
	/// path.
	/// </summary>
	public enum EventCategories
	{
		Upgrade,
		Purchase,
		UsedSpecial,
		UsedContinue,
		EndRun
	}

	public enum GameScreens
	{
		Startup,
		MainMenu,
		Shop,
		Battle,
		Gold
	}

	public enum TimeEvents
	{
		StartRun,
		EndRun,
		StartApp,
		EndApp
	}

	/// <summary>
	/// Assigned in Awake and read by every static wrapper below.
	/// </summary>
	public static GAnalytics Instance;

	/// <summary>
	/// This object's Awake has already set Instance, so the static SendTime call can reach it.
	/// </summary>
	void Start()
	{
		SendTime(TimeEvents.StartApp);
	}


	/// <summary>
	/// MainMenu is reported as "Main"; a value outside the switch sends an empty name.
	/// </summary>
	public void Sendscreen(GameScreens screen)
	{
		string ScreenString = string.Empty;
		switch (screen)
		{
			case GameScreens.Startup: ScreenString = "Startup";
				break;
			case GameScreens.MainMenu: ScreenString = "Main";
				break;
			case GameScreens.Shop: ScreenString = "Shop";
				break;
			case GameScreens.Battle:ScreenString = "Battle";
				break;
			case GameScreens.Gold: ScreenString = "Gold";
				break;
		}

		var screenparam = new Dictionary<string, object>{ {"Name", ScreenString} };
		Analytics.CustomEvent("Screens", screenparam);
	}

	public void Sendtime(TimeEvents e)
	{
		// Time.time is float seconds since startup, and the cast truncates, so 12.9 seconds is
		// sent as 12.
		var timeParam = (long)Time.time;
		var category = string.Empty;
		switch (e)
		{
			case TimeEvents.StartApp:
				category = "App Started";
				break;
			case TimeEvents.EndApp:
				category = "App Ended";
				break;
			case TimeEvents.StartRun:
				category = "Run Started";
				break;
			case TimeEvents.EndRun:
				category = "Run Ended";
				break;
		}

		var timeparams = new Dictionary<string, object>{{"Name", category},{"Time",timeParam}};

		Analytics.CustomEvent("appTime", timeparams);

	}


	/// <summary>
	/// Builds the event name and item label from the enums and attaches val only for EndRun.
	/// Example: SendItemUpgradeEvent(Magnet, 3) sends "Upgrades" with Event "Magnet" and no level,
	/// because ValueAvai stays false.
	/// </summary>
	public void Sendevent(EventCategories cat, ItemUpgrades iup, ArmorUpgrades aup, long val)
	{

		var ValueAvai = false;
		var sendtoAnalytics = true;
		var eventCategory = string.Empty;
		var eventItem = string.Empty;

		switch (cat)
		{
			case EventCategories.Purchase:

				// Purchases are recorded as a transaction instead, so the custom event at the end
				// is skipped.
				sendtoAnalytics = false;
				// The package number becomes the amount, so package 2 is logged as a 2 USD
				// transaction.
				Analytics.Transaction("Purchase",(decimal)val,"USD",null,null);
				break;

			case EventCategories.Upgrade:

				switch (iup)
				{
					case ItemUpgrades.Armors:
						switch(aup)
						{
							case ArmorUpgrades.Armored:
								eventCategory = "ArmorUpgrade";
								eventItem = "Armored";
								break;
							case ArmorUpgrades.Darkknight:
								eventCategory = "ArmorUpgrade";
								eventItem = "Darkknight";
								break;
							// The Dead armor is reported under the label "EvilDead".
							case ArmorUpgrades.Dead:
								eventCategory = "ArmorUpgrade";
								eventItem = "EvilDead";
								break;
							case ArmorUpgrades.Paladin:
								eventCategory = "ArmorUpgrade";
								eventItem = "Paladin";
								break;
						}
						break;

					case ItemUpgrades.Gold:
						eventCategory = "Upgrades";
						eventItem = "Gold";
						break;

					case ItemUpgrades.Items:
						eventCategory = "Upgrades";
						eventItem = "Items";
						break;

					case ItemUpgrades.Life:
						eventCategory = "Upgrades";
						eventItem = "Life";
						break;

					case ItemUpgrades.Magnet:
						eventCategory = "Upgrades";
						eventItem = "Magnet";
						break;

					case ItemUpgrades.Runes:
						eventCategory = "Upgrades";
						eventItem = "Runes";
						break;

					case ItemUpgrades.Shield:
						eventCategory = "Upgrades";
						eventItem = "Shield";
						break;

					case ItemUpgrades.Specials:
						eventCategory = "Upgrades";
						eventItem = "Specials";
						break;

				}
				break;

			case (EventCategories.UsedContinue):
				eventCategory = "GameEvents";
				eventItem = "Used Continue";
				break;

			case EventCategories.UsedSpecial:
				eventCategory = "GameEvents";
				eventItem = "Used Special";
				break;

			case EventCategories.EndRun:
				eventCategory = "GameEvents";
				eventItem = "End Run";
				// Only EndRun attaches val, which carries the gold count from SendEndRunGold.
				ValueAvai = true;
				break;

		}

		if (sendtoAnalytics)
		{
			if (!ValueAvai)
			{
				var param = new Dictionary<string, object>{{"Event", eventItem}};
				Analytics.CustomEvent(eventCategory, param);
			}
			else
			{
				var param = new Dictionary<string, object>{{"Event",eventItem},{"Value",val}};
				Analytics.CustomEvent(eventCategory, param);
			}
		}


	}

	void Update() {
	
	}

	public static void SendScreen(GameScreens screen)
	{	
		Instance.Sendscreen(screen);
	}
	public static void SendTime(TimeEvents t)
	{
		Instance.Sendtime(t);
	}
	public static void SendGameEvent(EventCategories e)
	{
		// Game events carry no item and a zero value.
		Instance.Sendevent(e, ItemUpgrades.None, ArmorUpgrades.None, 0);
	}
	public static void SendItemUpgradeEvent(ItemUpgrades i, int lvl)
	{
		// lvl reaches Sendevent as val but is not sent, because the Upgrade branch never sets
		// ValueAvai.
		Instance.Sendevent(EventCategories.Upgrade, i, ArmorUpgrades.None, lvl);
	}
	public static void SendArmorUpgradeEvent(ArmorUpgrades a)
	{
		Instance.Sendevent(EventCategories.Upgrade, ItemUpgrades.Armors, a, 0);
	}
	public static void SendPurchaseEvent(int Package)
	{
		Instance.Sendevent(EventCategories.Purchase, ItemUpgrades.None, ArmorUpgrades.None, Package);
	}

	public static void SendEndRunGold(int goldcount)
	{
		Instance.Sendevent(EventCategories.EndRun, ItemUpgrades.None, ArmorUpgrades.None,goldcount);
	}
	
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Sends the EndApp marker with the time since startup as the app quits.
	/// </summary>
	void OnApplicationQuit()
	{
		SendTime(TimeEvents.EndApp);
	}

}
