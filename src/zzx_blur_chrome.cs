using UnityEngine;

/// <summary>
/// On the main camera: the blur and colour-fringe effect of a boss's death. Headless, its strength
/// (0 none .. 1 full) is kept and ramped, one step per frame.
/// </summary>
public class zzx_blur_chrome : MonoBehaviour {
    public float strength;
    private float step;

    void Update() {
        strength = Mathf.Clamp01(strength + step);
        if (step < 0f && strength <= 0f) {
            enabled = false;
        }
    }

    /// <summary>
    /// Ramps the effect in over the given number of frames.
    /// </summary>
    public void setZero(int frames) {
        step = frames > 0 ? 1f / frames : 1f;
        enabled = true;
    }

    /// <summary>
    /// Ramps the effect out over the given number of frames; it turns itself off at zero.
    /// </summary>
    public void exitZero(int frames) {
        step = frames > 0 ? -1f / frames : -1f;
    }
}
