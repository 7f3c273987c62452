using System.Collections.Generic;
using UnityEngine;

public class SteamBilling : MonoBehaviour {

	// null until a store fills it
	public static List<Soomla.Store.MarketItem> marketItems;
}
