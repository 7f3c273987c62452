/*
 * Handles clicks on player colour slots (objects named with "PlayerColor") and on colour choices
 * in the pawn picker. A slot click stores its pos and colour image in the static fields and opens
 * the picker. A later colour click reads those statics to update the player, SaveGam.colors and
 * the slot sprite, so a slot must be clicked first.
 */
using UnityEngine;
using System;

public class PlayerPawnClickedd : MonoBehaviour
{
		public static int currentPos;

		void OnClick ()
		{
				if (transform.name.Contains ("PlayerColor")) {
						// Slot clicks are ignored while the picker is open, so the stored slot
						// cannot change mid-choice.
						if (GameObject.Find ("BackgroundImg").GetComponent<SaveGam> ().choosePawn.activeInHierarchy == true) {
								return;
						}
						currentPos = pos;	
						selectedPawn = transform.Find ("BackGroundColorImg/PlayerColorImg").gameObject;
						GameObject.Find ("BackgroundImg").GetComponent<SaveGam> ().selectPawnCanvas ();
				} else {
						int index, indexOld;
						index = ChoosePawnColor.getSpriteIndex (gameObject.GetComponent<UISprite> ().spriteName);
						// Sprite indices start at 1, so picking index 3 marks colors[2] as taken.
						SaveGam.colors [index - 1] = 1;
						GameObject.Find ("BackgroundImg").GetComponent<SaveGam> ().players [currentPos].playerColor = (PlayerInfo.PlayerColor)index;
						
						indexOld = ChoosePawnColor.getSpriteIndex (selectedPawn.GetComponent<UISprite> ().spriteName);
						// -1 means the slot's sprite is not a pawn colour yet, so there is nothing
						// to free; the same colour picked again stays taken.
						if (indexOld != -1 && indexOld != index) {
								SaveGam.colors [indexOld - 1] = 0;
						}						
						selectedPawn.GetComponent<UISprite> ().spriteName = gameObject.GetComponent<UISprite> ().spriteName;
						GameObject.Find ("BackgroundImg").GetComponent<SaveGam> ().selectedPawnCanvas ();
				}
		}

		public void closeColor(){
			GameObject.Find ("BackgroundImg").GetComponent<SaveGam> ().selectedPawnCanvas ();
		}

		/// <summary>
		/// Shared by all instances: set by a slot click, read by the next colour click.
		/// </summary>
		static GameObject selectedPawn;

		public int pos {get; set;}
}
