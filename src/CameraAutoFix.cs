/*
 * Sets the orthographic camera's size from the device aspect ratio once, in Awake, and only when
 * the screen is in portrait; every other orientation leaves the camera as the scene set it.
 */
using UnityEngine;
public class CameraAutoFix : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        ScreenOrientation screenInfo = Screen.orientation;
        Camera cameraEntity = gameObject.GetComponent<Camera>();
        float wlRatio = cameraEntity.aspect;
        //设计宽高比
       const float DESIGN_ORTHO_SIZE = 9.6f;
        const float HEIGHT = 1920;
        // The design aspect is 1080 / 1920 = 0.5625, and designHalfWidth is 9.6 × 0.5625 = 5.4.
        float designAspect = (1080f / HEIGHT);
        float designHalfWidth = (DESIGN_ORTHO_SIZE * designAspect);
        switch (screenInfo)
        {
            case ScreenOrientation.Portrait:
                // A narrower screen gets size = 5.4 / aspect (aspect 0.5 gives 10.8), which keeps
                // the half-width at 5.4 units; a wider screen gets 9.6; an aspect of exactly
                // 0.5625 matches neither test and keeps the scene's size.
                if (wlRatio < designAspect)
                {
                    cameraEntity.orthographicSize = designHalfWidth / wlRatio;
                }
                if (wlRatio > designAspect)
                {
                    cameraEntity.orthographicSize = DESIGN_ORTHO_SIZE;
                }
                break;
            case ScreenOrientation.PortraitUpsideDown:
                break;
            case ScreenOrientation.LandscapeLeft:
                break;
            case ScreenOrientation.LandscapeRight:
                break;
            case ScreenOrientation.AutoRotation:
                break;
        }


       
    }

}
