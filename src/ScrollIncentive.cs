/*
 * Shows a localized hint label, fading it in with its alpha tween while the watched scroll panel's
 * clip offset stays at or above -26 on y, and hiding it once the offset drops below that.
 */
using UnityEngine;

public class ScrollIncentive : MonoBehaviour {
	[SerializeField]
	private UIPanel scrollViewPanel;
	private TweenAlpha alphaAnimation;
	
	// Use this for initialization
	void Start () {
		alphaAnimation = GetComponent<TweenAlpha>();
		GetComponent<UILabel>().text = Localization.Get("ScrollIncentiveKey");
	}
	
	// Update is called once per frame
	void Update () {
		if (scrollViewPanel != null) {
			if (scrollViewPanel.clipOffset.y < -26f) {
				if (alphaAnimation.isActiveAndEnabled) {
					hideIncentive();
				}
			}
			else {
				if (!alphaAnimation.isActiveAndEnabled) {
					showIncentive();
				}
			}
		}
	}

	private void hideIncentive() {
		alphaAnimation.enabled = false;
		// Disabling the tween leaves the label at whatever alpha it had reached, so the widget
		// alpha is set to 0 to hide it at once.
		GetComponent<UIWidget>().alpha = 0;
	}

	private void showIncentive() {
		alphaAnimation.enabled = true;
		alphaAnimation.ResetToBeginning();
		alphaAnimation.PlayForward();
	}
}
