using UnityEngine;

/// <summary>
/// On the main camera: zooms by easing the field of view; trickName names the tricks in
/// CameraTrickMethord's order (LinearSpring.GetCameraTrickName).
/// </summary>
public class CameraTrick : MonoBehaviour {
    public static string[] trickName = System.Enum.GetNames(typeof(CameraTrickMethord));

    private Camera cam;
    private float fovFrom;
    private float fovTo;
    private float zoomTime = -1f;
    private float zoomDuration;

    void Awake() {
        cam = GetComponent<Camera>();
    }

    void LateUpdate() {
        if (zoomTime < 0f) {
            return;
        }
        zoomTime += Time.deltaTime;
        float k = zoomDuration > 0f ? Mathf.Clamp01(zoomTime / zoomDuration) : 1f;
        cam.fieldOfView = Mathf.Lerp(fovFrom, fovTo, k);
        if (k >= 1f) {
            zoomTime = -1f;
        }
    }

    /// <summary>
    /// Eases the field of view to value degrees over duration seconds.
    /// </summary>
    public void ZoomOut(float duration, float value) {
        fovFrom = cam.fieldOfView;
        fovTo = value;
        zoomDuration = duration;
        zoomTime = 0f;
    }
}
