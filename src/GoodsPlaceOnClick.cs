/*
 * Holds one static float, lerpZoomOut, shared program-wide; no logic runs here.
 */
using UnityEngine;

public class GoodsPlaceOnClick : MonoBehaviour {

	public static float lerpZoomOut;
}
