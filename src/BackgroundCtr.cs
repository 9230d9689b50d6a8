/*
 * Holds a shared static flag that scrolling backgrounds check before moving.
 */
using UnityEngine;

public class BackgroundCtr : MonoBehaviour {
	public static bool isRunning = true;
}
