/*
 * Scales the camera's size and field of view by zoom once, when zoom is positive, then holds the
 * aspect ratio at 1 every frame.
 */
using UnityEngine;

public class Setaspec : MonoBehaviour
{
    private Camera camera;

    public float width;
    public float height;
    public float zoom;
    private void Start()
    {
        camera = GetComponent<Camera>();
        if (zoom > 0)
        {
            camera.orthographicSize *= zoom;
            camera.fieldOfView *= zoom;
        }
    }

    void Update()
    {
        camera.aspect = 1f;
    }
}
