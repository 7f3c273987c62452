//Klasa odpowiada za tworzenie zawartosc sceny z mapami.

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AddMapListItem : MonoBehaviour {

	public GameObject mapPrefab;
	/// <summary>
	/// Shared by all instances and by the static helpers. It stays null until initMapsInfo builds
	/// it, and the same list is then reused for the rest of the run.
	/// </summary>
	public static List<GameMaps> mapItems;

	//zwraca spis szczegolow danej mapy
	public static GameMaps getMapItem(string name){
		// Each lookup fills the list on first use, so callers need no set-up call beforehand.
		initMapsInfo ();

		// This is a linear, case-sensitive scan in which the first entry whose mapName matches
		// wins. When none matches, null is returned, so callers must check the result.
		for (int i = 0; i < mapItems.Count; i++) 
			if (string.Compare(mapItems[i].mapName, name) == 0) return mapItems[i];

		return null;
	}

	//zwraca spis szczegolow danej mapy
	public static GameMaps getMapItem(Board.MapType mapType){
		initMapsInfo ();

		// Same scan, keyed on the map type: the first matching entry is returned, otherwise null.
		for (int i = 0; i < mapItems.Count; i++) 
			if (mapItems[i].type == mapType)  return mapItems[i];

		return null;
	}

	public static string getAssetName(Board.MapType mapType){
		initMapsInfo ();

		for (int i = 0; i < mapItems.Count; i++) 
			if (mapItems[i].type == mapType)  return mapItems[i].assetName;

		// When no entry has the requested type, this fixed asset name is returned instead, so this
		// method never returns null.
		return "map_02_GERMANY";
	}

	public static string getBottomMapCloudsAssetName(Board.MapType mapType){
		// Only three map types get a cloud asset name. Any other type, Carcassonne included,
		// leaves this null, and null is what the caller receives.
		string bottomCloudAssetName = null;

		if (mapType == Board.MapType.MAP_000_USA)
			bottomCloudAssetName = "board_clouds2_02_bottom";
		else if (mapType == Board.MapType.MAP_001_GERMANY)
			bottomCloudAssetName = "board_clouds_02_bottom";
		else if (mapType == Board.MapType.MAP_002_SCOTLAND)
			bottomCloudAssetName = "board_clouds_02_bottom";

		return bottomCloudAssetName;

	}

	public static void initMapsInfo(){
		// The null check makes the list get built once; later calls return at once with the
		// existing entries.
		if (mapItems == null) {
			//dodaj do listy wszsytkie obecne mapy gry
			mapItems = new List<GameMaps>();

			// Only the Carcassonne entry receives this value; the other two entries pass null in
			// that position.
			string mapCarFigure = "map_germany";

			mapItems.Add (new GameMaps("map_01_USA", Board.MapType.MAP_000_USA,
				"SOUTHEASTERN CANADA & NORTHEASTERN USA", "MAP000USA", 3, 4, null, "ic_map_america (2)", "Map_01_DescriptionKey", null));

			mapItems.Add (new GameMaps("map_02_GERMANY", Board.MapType.MAP_001_GERMANY,
				"EUROPE'S LOWER RHINE & RUHR", "MAP001EUROPE", 3, 5, null, "ic_map_ruhr", "Map_02_DescriptionKey", null));

			//Klucz mapy, Board.MapType
			mapItems.Add (new GameMaps("map_03_Carcassonne", Board.MapType.MAP_003_CARCASSONNE,
				"Carcassonne", "MAP003CARCASSONNE", 3, 5, mapCarFigure, "ic_map_carcassonne", "Map_03_DescriptionKey", null));
		}
	}

	
	// Use this for initialization
	void Start () {

		// Must run before the loop, because Start reads mapItems directly rather than through the
		// lookup helpers.
		initMapsInfo ();

		// The count covers only the real maps, not the extra advert item appended later.
		GameObject.Find("AvailableMapsCountTxt").GetComponent<UILabel>().text = Localization.Get("AvailableMapsKey") + " " + mapItems.Count;

		for (int i = 0; i < mapItems.Count; i++) {
			// The name given here is the key refreashMapsList passes to GameObject.Find to locate
			// each item again, so the items must exist before that refresh runs.
			var mapListItemObject = NGUITools.AddChild (this.gameObject, mapPrefab); // sama kopia prefaba
			// The first item has no separator sprite above it.
			if(i == 0)
				mapListItemObject.transform.Find("Spacer").GetComponent<UISprite>().enabled = false;
			mapListItemObject.name = mapItems[i].mapName + "MapListItem"; //nazwa na hierarchi 
		}

		// Fills labels, icons, player ranges and buttons for the items just created.
		refreashMapsList ();

		// An extra, non-playable entry is appended after the real maps to advertise coming maps.
		// It is filled by hand rather than from mapItems.
		var mapListItemObjectNew = NGUITools.AddChild (this.gameObject, mapPrefab);
		mapListItemObjectNew.transform.Find ("MapTxt").GetComponent<UILabel>().text = Localization.Get("BuyNewMapTxt");
		mapListItemObjectNew.transform.Find ("MapDescriptionTxt").GetComponent<UILabel>().text = Localization.Get("ComingSoonMapsAdvertiseDescriptionKey");
		mapListItemObjectNew.transform.Find("MapSprite/NewRulesSprite/NewRulesTxt").GetComponent<UILabel>().text = Localization.Get("NewRulesKey");
		mapListItemObjectNew.transform.Find ("MaxPlayersNotification/MaxNumberPlayers").GetComponent<UILabel>().text = "2-6";

		mapListItemObjectNew.transform.Find("PlayBtn").GetComponent<UISprite>().spriteName = "btn_bid";
		// With the button disabled, the BUY label and the placeholder SetMap name cannot be used
		// to pick a map.
		mapListItemObjectNew.transform.Find("PlayBtn").GetComponent<UIButton>().isEnabled = false;
		mapListItemObjectNew.transform.Find("PlayBtn/Label").GetComponent<UILabel>().text = "BUY";
		// The UILocalize key decides what NGUI shows when it localizes the label, so it is set
		// alongside the raw text.
		mapListItemObjectNew.transform.Find("PlayBtn/Label").GetComponent<UILocalize>().key = "BuyMap";
		mapListItemObjectNew.transform.Find("PlayBtn").GetComponent<SetMap>().mapName = "PlayBtn";
		mapListItemObjectNew.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_america (2)";

		mapListItemObjectNew.transform.Find ("InAppPriceNotification")
			.gameObject.SetActive(false);

		// Repositions the grid so all children, the advert included, are laid out after every item
		// has been added.
		GameObject.Find ("Maps").GetComponent<UIGrid> ().Reposition ();
	}

	private IEnumerator checkPriceLoadedState(GameObject mapListItemObject, string inAppID){
		// Prices come from SteamBilling's list; nothing is read until that list exists.
		yield return new WaitWhile (() => SteamBilling.marketItems == null);

		bool priceLoaded = false;

		// Polls every 0.1 s until an entry with the matching product ID appears. It then hides the
		// spinner, makes the price label fully opaque, shows the formatted price and ends after
		// that frame's wait.
		while (!priceLoaded) {
			for(int j = 0; j < SteamBilling.marketItems.Count; j++){
				if(string.Compare(inAppID, SteamBilling.marketItems[j].ProductId) == 0){

					mapListItemObject.transform.Find ("InAppPriceNotification/InAppPriceLoadingSprite").gameObject.SetActive(false);
					var priceLabel = mapListItemObject.transform.Find("InAppPriceNotification/InAppPriceTxt").GetComponent<UILabel>();
					priceLabel.alpha = 1;
					priceLabel.text = SteamBilling.marketItems[j].MarketPriceAndCurrency;
					priceLoaded = true;

					break;
				}
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	public static void onMapPurchase(){
		// Static, so callers need no instance. It finds the list by its scene path and does
		// nothing when that object is not in the scene.
		var mapsPusherGameObject = GameObject.Find ("SelectMapCanvas/Scroll View/Maps");

		if (!object.ReferenceEquals (mapsPusherGameObject, null)) {

			//odswiez listê map
			var mapsItems = mapsPusherGameObject.GetComponent<AddMapListItem>();
			// Refreshes first, so owned maps switch from the buy label to the choose label.
			mapsItems.refreashMapsList();

			// Walks the maps that have a purchase ID and asks DownloadMap to fetch each owned one
			// if needed. It stops at the first map for which a download was reported.
			for(int i = 0; i < AddMapListItem.mapItems.Count; i++){
				//jest udostepniona mapa 
				if(AddMapListItem.mapItems[i].iapID != null){
					var balance = Soomla.Store.StoreInventory.GetItemBalance(AddMapListItem.mapItems[i].iapID);
					if (balance > 0) {
						bool downloaded = GameObject.Find ("BackgroundImg").GetComponent<DownloadMap>().downloadMapIfNeeded(AddMapListItem.mapItems[i].mapName);

						if(downloaded)
							break;
				}}			
			}

		}
	}

	//odswiez MapListItem
	private void refreashMapsList(){
		for(int i = 0; i < mapItems.Count;i++){

			// Items are found by the name Start gave them; a map with no such object in the scene
			// is skipped.
			var mapListItemObject = GameObject.Find(mapItems[i].mapName + "MapListItem");

			if (object.ReferenceEquals (mapListItemObject, null)) 
				continue;

			//label mapy
			mapListItemObject.transform.Find ("MapTxt").GetComponent<UILabel> ().text = mapItems[i].displayMapName;

			//labek opisu mapy
			if (string.IsNullOrEmpty (mapItems [i].mapDescriptionKey)) {
				// With no description key, the text object is hidden rather than left showing
				// stale text.
				mapListItemObject.transform.Find ("MapDescriptionTxt").gameObject.SetActive (false);
			} else {
				mapListItemObject.transform.Find ("MapDescriptionTxt").GetComponent<UILabel>().text = Localization.Get(mapItems[i].mapDescriptionKey);
			}

			//liczba zawodnikow
			mapListItemObject.transform.Find ("MaxPlayersNotification/MaxNumberPlayers").GetComponent<UILabel>().text = 
				mapItems[i].minPlayers + "-" + mapItems[i].maxPlayers;

			// Maps without a purchase ID get no buy label and no price badge.
			if(mapItems[i].iapID != null){
				//dodaj przycisk kupowania
				
				var balance = Soomla.Store.StoreInventory.GetItemBalance(mapItems[i].iapID);
				
				//jeœli nie ma przedmiotu dodaj informacje o cenie i przycisk kupowania
				if (balance < 1) {
					
					//odpowiednia nazwa tlumaczona
					mapListItemObject.transform.Find ("PlayBtn/Label").GetComponent<UILabel> ().text = Localization.Get ("BUY/RESTORE");
					mapListItemObject.transform.Find ("PlayBtn/Label").GetComponent<UILocalize> ().key = "BuyRestoreMap";
					
					// One coroutine per unowned map fills in its price. Each further refresh
					// starts another coroutine for the same item.
					StartCoroutine(checkPriceLoadedState(mapListItemObject, mapItems[i].iapID));
					
				} else {

					//odpowiednia nazwa tlumaczona
					mapListItemObject.transform.Find ("PlayBtn/Label").GetComponent<UILabel> ().text = Localization.Get("ChooseMap");
					mapListItemObject.transform.Find("PlayBtn/Label").GetComponent<UILocalize>().key = "ChooseMap";
					
					// For an owned map the price badge is hidden.
					mapListItemObject.transform.Find ("InAppPriceNotification").gameObject.SetActive(false);
				}
				
				
			} else {
				mapListItemObject.transform.Find ("InAppPriceNotification").gameObject.SetActive(false);
			}

			mapListItemObject.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = mapItems[i].smallIconName;
			// The play button's SetMap gets this entry's mapName, the same key getMapItem(string)
			// looks up.
			mapListItemObject.transform.Find ("PlayBtn").GetComponent<SetMap>().mapName = mapItems[i].mapName;

			// The new-rules badge stays visible only when the entry has a rules key, whose
			// localized text it then shows.
			if(string.IsNullOrEmpty(mapItems[i].newRulesDescriptionKey))
				mapListItemObject.transform.Find ("MapSprite/NewRulesSprite").gameObject.SetActive (false);
			else
				mapListItemObject.transform.Find("MapSprite/NewRulesSprite/NewRulesTxt").GetComponent<UILabel>().text = Localization.Get(mapItems[i].newRulesDescriptionKey);
		}
	}

}
