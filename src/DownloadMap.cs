/*
 * Ensures the shared map bundle and the music bundle are in the asset-bundle cache before play,
 * and fetches a store map's bundle on demand. Start first waits for a language to be chosen when
 * none is saved. It then downloads the two default bundles one after the other, each filling half
 * of one 0–100 progress bar. downloadMapIfNeeded resolves a map to its bundle path and, if that
 * version is not cached, runs downloadAssetBundleFromPath with the same progress and no-connection
 * handling. chooseLanguageCanvas animates the language panel and, when hiding it, clears the flag
 * that holds Start back.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 618

public class DownloadMap : MonoBehaviour {


	[SerializeField] private string sceneName;
	[SerializeField] public static string pathMaps = "http://api.downloads.example/content/steam/Maps/android/steamdefaultmaps";
	[SerializeField] public static string pathCarcassonneMap = "http://api.downloads.example/content/steam/Maps/android/map_03_carcassonne";
	[SerializeField] public static string pathSounds = "http://api.downloads.example/content/steam/Sounds/android/music1";
	public GameObject downloadCanvas;
	public GameObject noInternet;
	public WWW www;
	public WWW www1;
	public GameObject chooseLanguage;
	/// <summary>
	/// True while the language panel is up; Start polls it, and only chooseLanguageCanvas(false),
	/// reached through hideLanguage, sets it back to false.
	/// </summary>
	private bool languageShow;

	IEnumerator Start () {

		string lanuage = PlayerPrefs.GetString("Language");
		// An empty saved language means none was chosen yet, so the panel is shown and the
		// downloads wait for it to close.
		if(string.IsNullOrEmpty(lanuage))
		{
			languageShow = true;
			StartCoroutine(chooseLanguageCanvas(true));
		}

		while(languageShow)
		{
			yield return new WaitForSeconds(0.1f);
		}

		string path = pathMaps;
		// Index of the bundle being downloaded; each bundle fills 50 points of the bar, so part 1
		// starts at 50%.
		int part = 0;
		
		// The cache must be ready before it is queried or loaded from.
		yield return new WaitUntil(() => Caching.ready);
		using (www = WWW.LoadFromCacheOrDownload(path, 1)) 
		{
			yield return new WaitForSeconds (0.1f);
			float oldProgress = 0;
			while (!www.isDone) 
			{
				
				// A cached version finishes without the network, so the loop exits and the bar
				// stays hidden.
				if (!Caching.IsVersionCached (path, 1)) 
				{
					downloadCanvas.SetActive (true);
					float progress = (int)((50 * part) + (www.progress * 50));
					// A first reading of exactly 0.5 while nothing has been shown yet is displayed
					// as 0% instead of jumping to half.
					if(www.progress == 0.5f && oldProgress == 0.0f)
					{
						progress = 0.0f;
					}
					GameObject.Find ("percentComplete").GetComponent<UILabel> ().text = progress + "%";
					GameObject.Find ("DownloadProgress").GetComponent<UIProgressBar> ().value = progress / 100;
					oldProgress = progress;
					// Losing connectivity mid-download shows the no-internet panel and ends the
					// coroutine, so the sound bundle is not attempted.
					if(Application.internetReachability == NetworkReachability.NotReachable)
					{
						noInternet.SetActive(true);
						GameObject.Find("InternetTxt").GetComponent<UILabel>().text = www.error;
						TweenAlpha.Begin(noInternet, 0.4f, 1.0f);
						yield return new WaitForSeconds(0.4f);
						yield break;
					}
				} 
				else 
				{
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds (0.1f);
			if (!string.IsNullOrEmpty (www.error)) 
			{
				noInternet.SetActive(true);
				TweenAlpha.Begin(noInternet, 0.4f, 1.0f);
				GameObject.Find("InternetTxt").GetComponent<UILabel>().text = www.error;
				yield return new WaitForSeconds(0.4f);

				Debug.Log (www.error);
				yield break;
			} 
			else 
			{
				// Only the cache entry is needed, so the loaded bundle and its objects are
				// released straight away.
				www.assetBundle.Unload (true);
				yield return new WaitForSeconds (0.4f);
			}
		}
		yield return new WaitForSeconds (1.0f);
		path = pathSounds;
		part = 1;
		using (www1 = WWW.LoadFromCacheOrDownload(path, 1)) 
		{
			yield return new WaitForSeconds (0.1f);
			while (!www1.isDone) 
			{
				
				if (!Caching.IsVersionCached (path, 1)) 
				{
					downloadCanvas.SetActive (true);
					// For part 1 the bar runs from 50 to 100: www1.progress 0.6 gives 80%.
					float progress = (int)((50 * part) + (www1.progress * 50));
					// 100% is held at 99 until the bundle actually finishes and the canvas fades
					// out.
					if(progress == 100.0f)
					{
						progress = 99.0f;
					}
					GameObject.Find ("percentComplete").GetComponent<UILabel> ().text = progress + "%";
					GameObject.Find ("DownloadProgress").GetComponent<UIProgressBar> ().value = progress / 100;
					if(Application.internetReachability == NetworkReachability.NotReachable)
					{
						noInternet.SetActive(true);
						GameObject.Find("InternetTxt").GetComponent<UILabel>().text = www1.error;
						TweenAlpha.Begin(noInternet, 0.4f, 1.0f);
						yield return new WaitForSeconds(0.4f);
						yield break;
					}
				} 
				else 
				{
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds (0.1f);
			if (!string.IsNullOrEmpty (www1.error)) 
			{
				noInternet.SetActive(true);
				TweenAlpha.Begin(noInternet, 0.4f, 1.0f);
				GameObject.Find("InternetTxt").GetComponent<UILabel>().text = www1.error;
				yield return new WaitForSeconds(0.4f);
				Debug.Log (www1.error);
				yield break;
			} 
			else 
			{
				TweenAlpha.Begin(downloadCanvas, 0.4f, 0.0f);
				www1.assetBundle.Unload (true);
				yield return new WaitForSeconds (0.4f);
				downloadCanvas.SetActive(false);
			}
		}
		yield return new WaitForSeconds (0.4f);
	}
	//FOR STORE
	public bool downloadMapIfNeeded(string mapName)
	{
		bool download = false;
		// Maps with an in-app item id are fetched only once owned (balance above zero); maps
		// without an id are always eligible. Types with no bundle path yield null and are never
		// downloaded.
		GameMaps mapItem = AddMapListItem.getMapItem(mapName);
		string downloadPath = null;
		if(mapItem.iapID != null)
		{
			int balance = Soomla.Store.StoreInventory.GetItemBalance(mapItem.iapID);
			if(balance > 0)
			{
				downloadPath = getAssetBundlePathForMap(mapItem.type);
			}
		}
		else
		{
			downloadPath = getAssetBundlePathForMap(mapItem.type);
		}
		if(!string.IsNullOrEmpty(downloadPath))
		{
			// Version 1 is used for every bundle, so this check must match the one in
			// downloadAssetBundleFromPath.
			download = !Caching.IsVersionCached(downloadPath, 1);
		}
		if(download)
		{
			StartCoroutine(downloadAssetBundleFromPath(downloadPath));
		}
		
		// True only when a download was started.
		return download;
	}


	public void hideLanguage()
	{
		StartCoroutine(chooseLanguageCanvas(false));
	}

	/// <summary>
	/// Show pops the panel from 0.8 to 1.2 scale while fading in, plays a sound, then settles at
	/// 1.0. Hide grows it to 1.2, shrinks it to 0.8 while fading out, deactivates it and releases
	/// Start.
	/// </summary>
	public IEnumerator chooseLanguageCanvas(bool show)
	{
		if(show)
		{
			chooseLanguage.SetActive(true);
			TweenScale.Begin(chooseLanguage, 0.01f, new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds(0.01f);
			TweenAlpha.Begin(chooseLanguage, 0.2f,1f);
			TweenScale.Begin(chooseLanguage, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.1f);
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().audioSource.Play();
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(chooseLanguage, 0.2f, new Vector3(1.0f, 1.0f, 1.0f));
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			TweenScale.Begin(chooseLanguage, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(chooseLanguage, 0.2f, new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(chooseLanguage, 0.2f,0f);
			yield return new WaitForSeconds(0.2f);
			chooseLanguage.SetActive(false);
			languageShow = false;
		}
	}
	
	/// <summary>
	/// Tutorial, USA and Germany share the default maps bundle and Carcassonne has its own. Any
	/// other type returns null, which downloadMapIfNeeded treats as nothing to download.
	/// </summary>
	public static string getAssetBundlePathForMap(Board.MapType mapType)
	{
		string path = null;
		switch (mapType) 
		{
		case Board.MapType.MAP_TUTORIAL:
		case Board.MapType.MAP_000_USA:
		case Board.MapType.MAP_001_GERMANY:
			path = pathMaps;
			break;
		case Board.MapType.MAP_003_CARCASSONNE:
			path = pathCarcassonneMap;
			break;
		}
		return path;
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	private IEnumerator downloadAssetBundleFromPath (string path)
	{
		yield return new WaitUntil(() => Caching.ready);
		using (WWW downloadAssetBundle = WWW.LoadFromCacheOrDownload(path, 1)) 
		{
			yield return new WaitForSeconds (0.1f);
			float oldProgress = 0;
			// The main page is left and the download canvas faded in only when a real download is
			// under way, not for a cached bundle.
			if (!downloadAssetBundle.isDone && !Caching.IsVersionCached (path, 1)) 
			{
				GameObject.Find("BackgroundImg").GetComponent<SaveGam>().backMainPage();
				yield return new WaitForSeconds(0.3f);
				downloadCanvas.SetActive(true);
				TweenAlpha.Begin(downloadCanvas, 0.4f, 1.0f);
			}
			while (!downloadAssetBundle.isDone) 
			{
				
				if (!Caching.IsVersionCached (path, 1)) 
				{
					// A single bundle spans the whole bar: progress 0.42 shows 42%.
					float progress = (int)(downloadAssetBundle.progress * 100);
					if(downloadAssetBundle.progress == 0.5f && oldProgress == 0.0f)
					{
						progress = 0.0f;
					}
					GameObject.Find ("percentComplete").GetComponent<UILabel> ().text = progress + "%";
					GameObject.Find ("DownloadProgress").GetComponent<UIProgressBar> ().value = progress / 100;
					oldProgress = progress;
					if(Application.internetReachability == NetworkReachability.NotReachable)
					{
						noInternet.SetActive(true);
						GameObject.Find("InternetTxt").GetComponent<UILabel>().text = downloadAssetBundle.error;
						TweenAlpha.Begin(noInternet, 0.4f, 1.0f);
						yield return new WaitForSeconds(0.4f);
						yield break;
					}
				} 
				else 
				{
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds (0.1f);
			// On error the canvas stays up behind the no-internet panel; on success it fades out
			// over 0.4 seconds before being deactivated.
			if (!string.IsNullOrEmpty (downloadAssetBundle.error)) 
			{
				noInternet.SetActive(true);
				TweenAlpha.Begin(noInternet, 0.4f, 1.0f);
				GameObject.Find("InternetTxt").GetComponent<UILabel>().text = downloadAssetBundle.error;
				yield return new WaitForSeconds(0.4f);
				Debug.Log (downloadAssetBundle.error);
				yield break;
			} 
			else 
			{
				TweenAlpha.Begin(downloadCanvas, 0.4f, 0.0f);
				downloadAssetBundle.assetBundle.Unload (true);
				yield return new WaitForSeconds (0.4f);
				downloadCanvas.SetActive(false);
			}
		}
	}
	
}
