/*
 * Shows a localized message box. ShowPopUpWindow instantiates a prefab under UI Root/Canvas, fills
 * its two serialized labels from localization keys and starts the opening animation. Opening grows
 * from 0.8 scale to 1.2 while fading in, then settles at 1. CloseWindow bounces to 1.2, shrinks to
 * 0.8 while fading out, then destroys the object; each step takes 0.2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpWindow : MonoBehaviour {

	[SerializeField]
	UILabel titleLabel;
	[SerializeField]
	UILabel messageLabel;

	Vector3 maxScaleAnimation = new Vector3(1.2f, 1.2f, 1.2f);
	Vector3 minScaleAnimation = new Vector3(0.8f, 0.8f, 0.8f);

	// Use this for initialization
	void Start () {
	
	}

	public static void ShowPopUpWindow(string titleKey, string messageKey){
		// The prefab must carry a PopUpWindow with both labels assigned; otherwise the lines below
		// throw.
		GameObject windowObject = NGUITools.AddChild(GameObject.Find("UI Root/Canvas"), Resources.Load("ListPrefab/PopUp Window", typeof(GameObject)) as GameObject);
		PopUpWindow win = windowObject.GetComponent<PopUpWindow>();
		win.titleLabel.text = Localization.Get(titleKey);

		win.messageLabel.text = Localization.Get(messageKey);
		win.showWindow();
	}

	private void showWindow(){
		StartCoroutine(startShowWindowAnimation());
	}

	public void CloseWindow(){
		StartCoroutine(closeWindowAnimation());
	}

	IEnumerator closeWindowAnimation(){
		TweenScale.Begin(this.gameObject, 0.2f, this.maxScaleAnimation);
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(this.gameObject, 0.2f, this.minScaleAnimation);
		TweenAlpha.Begin(this.gameObject, 0.2f, 0f);
		yield return new WaitForSeconds(0.2f);
		DestroyObject(this.gameObject);
	}
	
	IEnumerator startShowWindowAnimation(){
		this.gameObject.transform.localScale = this.minScaleAnimation;
		// The tweens start only after the end of the frame in which the small scale was set.
		yield return new WaitForEndOfFrame();
		TweenAlpha.Begin(this.gameObject, 0.2f, 1f);
		TweenScale.Begin(this.gameObject, 0.2f, this.maxScaleAnimation);
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
	}
}
