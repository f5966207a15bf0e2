using UnityEngine;

/// <summary>
/// A background part that scrolls left and wraps round once it has moved one picture length; disabled in
/// the background prefabs until the new background has faded in (PlatformGenerator.OnComplete).
/// </summary>
public class ScrollPicture : MonoBehaviour {
    public float speed = 0.1f;      // units per second; no file gives it
    public float length = 10f;      // width of one picture, the wrap distance; no file gives it

    private float startX;

    void Start() {
        startX = transform.localPosition.x;
    }

    void Update() {
        Vector3 pos = transform.localPosition;
        pos.x -= speed * Time.deltaTime;
        if (pos.x < startX - length) {
            pos.x += length;
        }
        transform.localPosition = pos;
    }
}
