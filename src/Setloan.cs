/*
 * Holds one static int, actionCardSelected, shared program-wide, with no logic.
 */
using UnityEngine;

public class Setloan : MonoBehaviour {

	public static int actionCardSelected;
}
