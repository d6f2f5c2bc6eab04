using UnityEngine;

/// <summary>
/// Changes the camera's scale to fill/match widths better
/// </summary>
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]//Let it run in editor
public class MatchWidth : MonoBehaviour
{
    private Camera _camera;
    public float sceneWidth = 10; //Size of the width scene

    // Start is called before the first frame update
    void Start()
    {
        _camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        float unitsPerPixel = sceneWidth / Screen.width; //How many units to match per pixel
        // Fits sceneWidth world units across the screen. For example, width 10 at 1920x1080 gives
        // 0.5 * 10 / 1920 * 1080 = 2.8125.
        float desiredHalfHeight = 0.5f * unitsPerPixel * Screen.height;
        _camera.orthographicSize = desiredHalfHeight;
    }
}
