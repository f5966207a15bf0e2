using UnityEngine;

/// <summary>
/// On the prefab UI/FlyLabel (beside its UILabel): a score label that flies up, fades out and removes itself.
/// </summary>
public class FlyFadeLabel : MonoBehaviour {
    public float duration = 1f;     // seconds of the flight; no file gives it
    public float distance = 80f;    // UI units risen; no file gives it

    private UIWidget widget;
    private Vector3 startPos;
    private float time = -1f;

    public void StartAnimate() {
        widget = GetComponent<UIWidget>();
        startPos = transform.localPosition;
        time = 0f;
    }

    void Update() {
        if (time < 0f) {
            return;
        }
        time += Time.deltaTime;
        float k = Mathf.Clamp01(time / duration);
        transform.localPosition = startPos + new Vector3(0f, distance * k, 0f);
        Color c = widget.color;
        c.a = 1f - k;
        widget.color = c;
        if (k >= 1f) {
            time = -1f;
            Destroy(gameObject);
        }
    }
}
