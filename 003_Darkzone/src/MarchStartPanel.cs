/*
 * Lists the player's cities as possible starting points for a march to a destination, then passes
 * the chosen city on to the next deployment step. Init stores the intent, destination and optional
 * rally, builds one row per usable city and marks the strongest and the closest. It then selects
 * the first usable city. Tapping a row calls SetSelectedCity, which updates the summary texts and
 * highlights. Select first checks the home shield against hostile intents, then opens either the
 * deploy panel or the dropship panel. listObjects holds the spawned rows, and GetPanel looks rows
 * up in it by city.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MarchStartPanel : WindowPanel
{
	public Transform scrollView;
	public ComponentPanelLocation scrollComponent;
	public Text selectedLocationName;
	public Text selectedLocationTroops;
	public Text selectedLocationDistance;
	public Text strongestLabel;
	public Image strongestIcon;
	public Text closestLabel;
	public Image closestIcon;
	public Button selectAndContinueButton;
	
	[Translate("Lower Shield", false)]
	public static readonly string shieldNotificationTitle = "shield_notification_title";
	[Translate("This action will lower your shield which prevents other players from attacking you. Are you sure you want to lower your shield?", false)]
	public static readonly string shieldNotificationMessage = "shield_notification_message";

	private City selectedCity;
	/// <summary>
	/// Rows spawned by SpawnComponent, in city order; ClearScrollList destroys and empties them.
	/// </summary>
	private List<ComponentPanelLocation> listObjects = new List<ComponentPanelLocation>();
	private City strongestLocation;
	private City closestLocation;

	/// <summary>
	/// May be null; it is passed to the next panel as given.
	/// </summary>
	private Rally rally;
	MarchIntent marchIntent;
	RealmVector destination;

	/// <summary>
	/// Destroys each row's GameObject before clearing the list, so rows from an earlier Init do not
	/// stay in the scroll view.
	/// </summary>
	public void ClearScrollList()
	{
		for (var i = 0; i < listObjects.Count; i++)
		{
			var comp = listObjects[i];
			Destroy(comp.gameObject);
		}

		listObjects.Clear();
	}

	/// <summary>
	/// Linear search by City.Equals; returns null when no row was spawned for the city, for example
	/// the city standing on the destination.
	/// </summary>
	public ComponentPanelLocation GetPanel(City city)
	{
		for (var i = 0; i < listObjects.Count; i++)
		{
			var comp = listObjects[i];
			if (comp.city.Equals(city))
			{
				return comp;
			}
		}

		return null;
	}

	/// <summary>
	/// Logs and does nothing when no city is selected, which happens when Init found no usable
	/// city.
	/// </summary>
	public void Select()
	{
		City home = Player.GetCurrentHome();

		if (selectedCity == null)
		{
			LogUtils.LogError("Current selection was null.");
			return;
		}

		// A hostile intent from a shielded home needs confirmation first; DisplayShieldWarning
		// continues to the dropship panel only on OK.
		if (home.HasShield() && MarchUtils.IsHostileIntent(marchIntent))
		{
			DisplayShieldWarning();
			return;
		}

		DisplayDropshipPanel();
	}

	private void DisplayDropshipPanel()
	{
		UIController uiController = UIController.GetUIController();
		if (uiController != null)
		{
			March march = March.Create(selectedCity, Player.GetCurrentPlayer(), destination.x, destination.y, marchIntent);
			// Only an instant march joining a rally goes to the deploy panel; every other
			// combination uses the dropship panel.
			if (march.IsInstant() && marchIntent == MarchIntent.JoinRally)
			{
				var panel = uiController.marchUI.marchDeployPanel;
				panel.PopulatePanel(march, rally);
				ActivityManager.Show(panel, false);
			}
			else
			{
				var panel = uiController.marchUI.marchDropshipPanel;
				panel.PopulatePanel(march, rally);
				ActivityManager.Show(panel, false);
			}
		}
	}

	private void DisplayShieldWarning()
	{
		string notificationTitle = LanguageContext.GetScriptLanguageEntry(shieldNotificationTitle);
		string notificationMessage = LanguageContext.GetScriptLanguageEntry(shieldNotificationMessage);

		NotificationBox box = NotificationBox.Show(notificationTitle, notificationMessage, NotificationStyle.Attention,
			NotificationBoxDisplayType.ControlsLocked, NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk);
		if (box != null)
		{
			// The handler checks for OK; any other result leaves this panel open and creates no
			// march.
			box.ResultEvent += delegate(AbstractNotificationBox messageBox, NotificationBoxResult result)
			{
				if (result == NotificationBoxResult.OK)
				{
					DisplayDropshipPanel();
				}
			};
		}
	}

	/// <summary>
	/// Must run before Select, because it sets marchIntent, destination and selectedCity.
	/// </summary>
	public void Init(MarchIntent marchIntent, RealmVector destination, Rally rally = null)
	{
		this.rally = rally;
		this.marchIntent = marchIntent;
		this.destination = destination;

		ClearScrollList();

		Player player = Player.GetCurrentPlayer();
		List<City> cities = player.GetCities();

		strongestLocation = null;
		closestLocation = null;

		// Strongest and closest both start unset; the null checks below make the first usable city
		// win outright. Later cities replace it only with a strictly larger count or strictly
		// shorter distance, so ties keep the earlier city.
		long strongestValue = 0;
		float closestValue = float.MaxValue;

		City firstCity = null;
		for (var i = 0; i < cities.Count; i++)
		{
			City city = cities[i];

			// A city sitting on the destination tile is left out unless the intent is JoinRally,
			// where the march may start from that tile.
			if (city.X == destination.x && city.Y == destination.y && marchIntent != MarchIntent.JoinRally)
			{
				continue;
			}
			
			if (firstCity == null)
			{
				firstCity = city;
			}
			
			float distance = GetDistance(destination, city);
			HeroLocationType heroLocationType = player.GetHeroLocationFromCity(city);
			bool hasHero = false;
			// Only a hero in the primary hero structure counts as present; every other location
			// type leaves hasHero false.
			switch (heroLocationType)
			{
				case HeroLocationType.PrimaryHeroStructure:
					hasHero = true;
					break;
			}

			SpawnComponent(city, distance, hasHero);
			long strength = city.GetTotalDeployableUnitCount();
			if (strength > strongestValue || strongestLocation == null)
			{
				strongestValue = strength;
				strongestLocation = city;
			}

			if (distance < closestValue || closestLocation == null)
			{
				closestValue = distance;
				closestLocation = city;
			}
		}

		if (strongestLocation != null)
		{
			// Both cities came from this loop and were spawned, so GetPanel finds their rows here.
			ComponentPanelLocation comp = GetPanel(strongestLocation);
			comp.MakeStrongest();
		}

		if (closestLocation != null)
		{
			ComponentPanelLocation comp = GetPanel(closestLocation);
			comp.MakeClosest();
		}

		SetSelectedCity(firstCity);
	}

	/// <summary>
	/// Straight-line tile distance. Example: destination (10,5) and city (7,1) give dx=9, dy=16,
	/// sqrt(25)=5, shown as "5km".
	/// </summary>
	public static float GetDistance(RealmVector position, City city)
	{
		int dx = (position.x - city.X) * (position.x - city.X);
		int dy = (position.y - city.Y) * (position.y - city.Y);
		return Mathf.Sqrt(dx + dy);
	}

	private ComponentPanelLocation SpawnComponent(City city, float distance, bool heroPresent)
	{
		GameObject go = UnityUtils.InstantiateFromPrefab(scrollComponent.gameObject, scrollView);
		ComponentPanelLocation comp = go.GetComponent<ComponentPanelLocation>();
		comp.Init(city, distance, heroPresent);

		// Each listener captures its own city, so tapping a row selects that row's city.
		comp.button.onClick.AddListener(() =>
		{
			SetSelectedCity(city);
		});

		listObjects.Add(comp);

		return comp;
	}

	/// <summary>
	/// Clears the highlight on the previous row first, so at most one row is shown as selected.
	/// Passing null hides the strongest and closest badges and leaves the texts unchanged.
	/// </summary>
	private void SetSelectedCity(City city)
	{
		if (selectedCity != null)
		{
			ComponentPanelLocation comp = GetPanel(selectedCity);
			if (comp != null)
			{
				comp.SetSelected(false);
			}
		}

		selectedCity = city;
		// Reference comparison with the cities stored by Init decides which badges appear in the
		// summary.
		bool isStrongest = selectedCity != null && ReferenceEquals(selectedCity, strongestLocation);
		bool isClosest = selectedCity != null && ReferenceEquals(selectedCity, closestLocation);

		closestLabel.gameObject.SetActive(isClosest);
		closestIcon.gameObject.SetActive(isClosest);

		strongestLabel.gameObject.SetActive(isStrongest);
		strongestIcon.gameObject.SetActive(isStrongest);

		if (selectedCity != null)
		{
			selectedLocationName.text = selectedCity.GetDisplayName();
			// "0.#" keeps at most one decimal; 5.0 prints "5km", and 2.24 prints "2.2km".
			selectedLocationDistance.text = string.Format("{0:0.#}km", GetDistance(destination, selectedCity));

			selectedLocationTroops.text = TextUtils.DisplayShortenedValue(selectedCity.GetTotalDeployableUnitCount());

			ComponentPanelLocation comp = GetPanel(selectedCity);
			comp.SetSelected(true);
		}
	}

	public override bool BlockInput()
	{
		return true;
	}

	public void OnBackButton()
	{
		ActivityManager.Back();
	}

	public override bool DarkBlur()
	{
		return true;
	}
}
