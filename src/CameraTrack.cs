using UnityEngine;

/// <summary>
/// On the main camera: follows the runner along x, keeping its distance, and eases its height, depth and
/// angle to new values when asked.
/// </summary>
public class CameraTrack : MonoBehaviour {
    private Transform target;
    private float offsetX;
    private bool bPause;

    private Vector2 moveFrom;
    private Vector2 moveTo;
    private float moveTime = -1f;
    private float moveDuration;
    private int moveMode;

    private Vector3 rotFrom;
    private Vector3 rotTo;
    private float rotTime = -1f;
    private float rotDuration;

    void LateUpdate() {
        if (target == null) {
            GameObject go = GameObject.FindWithTag(TagManager.Runner);
            if (go == null) {
                return;
            }
            target = go.transform;
            offsetX = transform.position.x - target.position.x;
        }
        Vector3 pos = transform.position;
        if (!bPause) {
            pos.x = target.position.x + offsetX;
        }
        if (moveTime >= 0f) {
            float k = Progress(ref moveTime, moveDuration, moveMode);
            pos.y = Mathf.Lerp(moveFrom.x, moveTo.x, k);
            pos.z = Mathf.Lerp(moveFrom.y, moveTo.y, k);
        }
        transform.position = pos;
        if (rotTime >= 0f) {
            transform.localEulerAngles = Vector3.Lerp(rotFrom, rotTo, Progress(ref rotTime, rotDuration, 0));
        }
    }

    // 0..1 along a move of the given duration; the timer stops (-1) at the end. Mode 0 (the only one
    // passed) is linear, any other eases in and out.
    private static float Progress(ref float time, float duration, int mode) {
        time += Time.deltaTime;
        float k = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
        if (k >= 1f) {
            time = -1f;
        }
        return mode == 0 ? k : k * k * (3f - 2f * k);
    }

    // Euler angles as -180..180, so a move from 359.9 to 0.1 turns 0.2 degrees, not 359.8.
    private static Vector3 Signed(Vector3 e) {
        return new Vector3(e.x > 180f ? e.x - 360f : e.x, e.y > 180f ? e.y - 360f : e.y, e.z > 180f ? e.z - 360f : e.z);
    }

    public void RotateCamera(float x, float y, float z, float duration) {
        rotFrom = Signed(transform.localEulerAngles);
        rotTo = Signed(new Vector3(x, y, z));
        rotDuration = duration;
        rotTime = 0f;
    }

    public void MoveCameraY(float y, float z, float duration, int mode) {
        moveFrom = new Vector2(transform.position.y, transform.position.z);
        moveTo = new Vector2(y, z);
        moveDuration = duration;
        moveMode = mode;
        moveTime = 0f;
    }

    public void GamePause() {
        bPause = true;
    }

    public void GameResume() {
        // The camera may have been placed anew (PlatformGenerator.GetRebornPoint), so the distance is taken again.
        bPause = false;
        if (target != null) {
            offsetX = transform.position.x - target.position.x;
        }
    }
}
