/*
 * Handles a click on one of seven action cards. The card's object name gives its number. A
 * coroutine then raises that card's draw depth and tweens it up to 1.4 scale while shrinking the
 * previous pick. Afterwards it enables the take buttons and stores the pick in
 * Setloan.actionCardSelected. A static flag drops clicks that arrive while an animation runs.
 */
using UnityEngine;
using System.Collections;

public class SelectActionCard : MonoBehaviour {
	public GameObject confirmBtn;
	/// <summary>
	/// Static, so it is shared by every card instance; it is true for the length of one switch
	/// animation.
	/// </summary>
	public static bool currentAnimation = false;

	public void selectedActionCard(){
		// Stays 0 if the object name matches no card, and 0 also means there was no earlier pick.
		int newselected = 0;
		int oldselected = Setloan.actionCardSelected;
		switch (transform.name){
			case "ActionCard1": newselected = 1; break;
			case "ActionCard2": newselected = 2; break;
			case "ActionCard3": newselected = 3; break;
			case "ActionCard4": newselected = 4; break;
			case "ActionCard5": newselected = 5; break;
			case "ActionCard6": newselected = 6; break;
			case "ActionCard7": newselected = 7; break;
		}
		StartCoroutine (switchSelectedCard(oldselected, newselected));
	}
	
	IEnumerator switchSelectedCard(int oldSelected, int newSelected) {
		// The duration grows with the saved slider value: 0 gives 0.13 s and 1 gives 0.31 s.
		float deltaTime = 0.13f + 0.18f*PlayerPrefs.GetFloat("SliderValue");
		float elapsedTime = 0;		
		// The sound plays before the busy check, so a click during a running animation still plays
		// the card sound.
		if (Camera.main.GetComponent<AudioPlaySource>().isEffects()) {
			GameObject.Find ("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/card") as AudioClip;
			GameObject.Find ("UI Root").GetComponent<AudioSource>().Play ();
		}
		//check if card selection animation is already in motion
		if (currentAnimation)
			yield break;
		currentAnimation = true;
		setDepthForCard (newSelected, true);
		// Clicking the already selected card skips lowering it, so it stays on top.
		if (oldSelected != 0 && oldSelected != newSelected) 
			setDepthForCard (oldSelected, false);
		var unselectedCardScale = Vector3.one;
		var selectedCardScale = new Vector3 (1.4f, 1.4f, 1f);
		while (elapsedTime < deltaTime) {
			if(oldSelected != 0 && oldSelected != newSelected)
				scaleCard(oldSelected, deltaTime, unselectedCardScale);
			scaleCard(newSelected, deltaTime, selectedCardScale);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		GameState gs = GameStateSingleton.getInstance();
		// Cards 1 to 7 map to ActionKeyType values 0 to 6; the take button is enabled only if the
		// current player can pay for that key.
		GameObject.Find ("ActionCardCanvas/TakeBtn").GetComponent<UIButton>().isEnabled=gs.hasCurrentPlayerMoneyForActionKey((GameState.ActionKeyType)(newSelected-1));
		// When TakePassBtn exists, it is enabled only for cards 5 to 7.
		if (!ReferenceEquals(GameObject.Find ("ActionCardCanvas/TakePassBtn"),null))
			GameObject.Find ("ActionCardCanvas/TakePassBtn").GetComponent<UIButton>().isEnabled=(newSelected>4);
		currentAnimation = false;
		// This is stored only after the animation, so a click in the meantime still sees the old
		// pick.
		Setloan.actionCardSelected = newSelected;

	}

	private void setDepthForCard(int cardNumber, bool selected) {
		// A selected card uses depths 25 to 28 and an unselected one 23 to 26, stacking card, drag
		// image, cost sprite and cost label in that order, so the selected card draws above the
		// others.
		int depth = 23;
		if(selected) { depth = 25; }
		UISprite actionCardSprite = GameObject.Find ("ActionCard" + cardNumber).GetComponent<UISprite>();
		actionCardSprite.depth = depth++;
		UISprite actionCardDragSprite = GameObject.Find("ActionCardDragImg"+cardNumber).GetComponent<UISprite>();
		actionCardDragSprite.depth = depth++;
		GameObject cardCostSprite = GameObject.Find("ActionCard" + cardNumber + "/CardCost");
		cardCostSprite.GetComponent<UISprite>().depth = depth++;
		cardCostSprite.GetComponentInChildren<UILabel>().depth = depth;
	}
	
	public void scaleCard(int cardNumber, float deltaTime, Vector3 targetScale) {
		TweenScale.Begin (GameObject.Find("ActionCard"+cardNumber), deltaTime, targetScale);
		TweenScale.Begin (GameObject.Find("ActionCardDragImg"+cardNumber), deltaTime, targetScale);
		TweenScale.Begin (GameObject.Find("ActionCard"+cardNumber + "/CardCost"), deltaTime, targetScale);
	}
}
