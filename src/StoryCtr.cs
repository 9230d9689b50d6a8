/*
 * Stretches the object sideways by the screen's aspect over 3:4, leaving y and z at 1. A 9:16
 * screen gives an x scale of 0.5625 / 0.75 = 0.75.
 */
using UnityEngine;

public class StoryCtr : MonoBehaviour {
    private float defaultRatio;
    private int defaultWidth = 3;
    private int defaultHeight = 4;
    private int currentWidth;
    private int currentHeight;
    private float currentRatio;
    private Vector3 scale;
    // Use this for initialization
    void Start () {
        currentRatio = (float)Screen.width/ Screen.height;
        defaultRatio = 0.75f;
        Debug.Log(currentRatio);
        Debug.Log(defaultRatio);
        scale = new Vector3(currentRatio / defaultRatio, 1, 1);
        Debug.Log(scale);
        transform.localScale = scale;
    }
}
