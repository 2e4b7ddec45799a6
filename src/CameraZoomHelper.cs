/*
 * Scales a camera's orthographic size each frame by zoomRate relative to the size captured when
 * SetCamera enables it; Finalize restores that size and disables the component.
 */
using UnityEngine;

public class CameraZoomHelper : MonoBehaviour
{
    /// Members
    private Camera camera;
    private float defaultOrthoSize;
	public float zoomRate = 1.0f;

    public void Awake()
    {
        // Stays disabled until SetCamera assigns a camera, because Update reads it.
        enabled = false;
    }

    public void SetCamera(Camera cam)
    {
        camera = cam;
        defaultOrthoSize = cam.orthographicSize;
        enabled = true;
    }

    private void Update() {
        camera.orthographicSize = defaultOrthoSize * zoomRate;
    }

    public void Finalize()
    {
        camera.orthographicSize = defaultOrthoSize;
        zoomRate = 1.0f;
        enabled = false;
    }
}
