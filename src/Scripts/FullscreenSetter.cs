/*
 * At start, switches to fullscreen-window mode at the main camera's current pixel size.
 */
using UnityEngine;


public class FullscreenSetter : MonoBehaviour
{
    void Start()
    {
        Screen.SetResolution(Camera.main.pixelWidth, Camera.main.pixelHeight, FullScreenMode.FullScreenWindow);
    }
}
