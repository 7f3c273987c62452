/*
 * Discards the track currently held by TrackController and restores input state. removeTrack does
 * this unconditionally and also re-enables the FinishTurn button. removeTrackInHand acts only when
 * the track's RotateRails reports handled, and it needs a current track to exist.
 */
using UnityEngine;

public class RemoveTrack : MonoBehaviour
{
	public void removeTrack(){
				Destroy(TrackController.getCurrentTrack());
				TrackController.setCurrentTrack ( null);
				UIDragDropItem.disabled = false;
				GamePlay.onGui = false;
				UIDragDropItem.itemActive = false;
				GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled = true;
		}

	public void removeTrackInHand(){
		if(TrackController.getCurrentTrack().GetComponent<RotateRails>().handled) {
				Destroy(TrackController.getCurrentTrack());
				TrackController.setCurrentTrack ( null);
				UIDragDropItem.disabled = false;
				CamerRoll.active = false;

		}
	}
}
