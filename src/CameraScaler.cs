/*
 * Sets the orthographic size so the visible world width matches the target resolution's at any
 * aspect ratio. For example, a 1920×1080 target at size 5.4 gives 9.6, and a 1280×1024 screen then
 * gets 9.6 × 1024 / 1280 = 7.68.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraScaler : MonoBehaviour
{

    public float targetWidth;
    public float targetHeight;
    public float targetOrthographicSize;

    void Start()
    {

        Camera cam = GetComponent<Camera>();

        float unitsPerPixel = targetOrthographicSize / targetHeight * targetWidth;

        float desiredHalfHeight = unitsPerPixel / Screen.width * Screen.height;
        cam.orthographicSize = desiredHalfHeight;

    }

}
