/*
 * Shrinks the camera viewport to the resolutionX:resolutionY aspect, with centered bars on the
 * other axis.
 */
using UnityEngine;

public class FixCamera : MonoBehaviour {
    public int resolutionX = 9;
    public int resolutionY = 16;


    void Start() {
        // compare the screen's aspect ratio with the desired one
        float xRes = Screen.width * 1.0f / Screen.height;
        float targetaspect = resolutionX * 1.0f / resolutionY;

        // Portrait 1080x2400 gives 0.45 ≤ 0.5625, so the height is 0.8 and y is 0.1. A 16:9
        // landscape screen takes the else branch, giving a width of about 0.316 and x of about
        // 0.342.
        if (xRes <= targetaspect) {
            GetComponent<Camera>().rect = new Rect(0, ((1 - (xRes / targetaspect)) / 2), 1, (xRes / targetaspect));
        } else {
            if (xRes > targetaspect) {
                GetComponent<Camera>().rect = new Rect(((1 - (targetaspect / xRes)) / 2), 0, (targetaspect / xRes), 1);
            }
        }
    }
}
