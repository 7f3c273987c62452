/*
 * Slides the exit menu between its placed position and TopCanvas's position, with scale and fade
 * tweens. toggleOptionMenu ignores clicks less than 0.4 seconds apart, turns off UI input and
 * starts animate. animate flips the showing state and turns input back on after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class ExitMenu : MonoBehaviour {

	public GameObject exitMenu;
	private Vector3 showMenuPos;
	private Vector3 hideMenuPos;
	private bool showing;
	private float clickTime;
	private float clickDelta = 0.4f;

	// Use this for initialization
	void Start () {
		showing = false;
		showMenuPos = exitMenu.transform.localPosition;
		hideMenuPos = GameObject.Find("TopCanvas").transform.localPosition;

		// The menu starts hidden at TopCanvas's position; its placed position is kept as the show
		// target.
		exitMenu.transform.localPosition = hideMenuPos;
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void setClickTime()
	{
		// Resetting to zero lets the next toggle through right away.
		clickTime = 0.0f;
	}
	public void toggleOptionMenu()
	{
		// Example: a toggle at 10.0 s blocks another until 10.4 s.
		if(Time.time < clickTime + clickDelta)
		{
			return;
		}
		clickTime = Time.time;
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		StartCoroutine (animate());
	}
	
	private IEnumerator animate()
	{
		if(showing)
		{
			TweenPosition.Begin (exitMenu, 0.2f, hideMenuPos);
			TweenScale.Begin(exitMenu, 0.24f, new Vector3(0.8f, 0.8f, 1.0f));
			TweenAlpha.Begin(exitMenu, 0.28f, 0f);
		}
		else
		{
			TweenPosition.Begin (exitMenu, 0.2f, showMenuPos);

			TweenScale.Begin(exitMenu, 0.24f, new Vector3(1.0f, 1.0f, 1.0f));
			TweenAlpha.Begin(exitMenu, 0.28f, 1f);
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects())
			{
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
		}
		// showing flips only after the tweens, so the next toggle picks the right direction.
		yield return new WaitForSeconds(0.3f);
		showing = !showing;
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
	}
}
