using UnityEngine;

/// <summary>
/// The camera that renders the GUI canvases (scene object "CameraGUI").
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraGUI : MonoBehaviour
{
    public Camera Camera
    {
        get { return GetComponent<Camera>(); }
    }
}
