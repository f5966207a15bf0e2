using UnityEngine;

/// <summary>
/// The "!" over a monster that sees a beast: shown for timer seconds, then hidden (SimpleMonster waits
/// as long before it turns to flee).
/// </summary>
public class AmazedMark : MonoBehaviour {
    public float timer = 0.5f;      // no file gives it

    void OnEnable() {
        CancelInvoke("Hide");
        Invoke("Hide", timer);
    }

    private void Hide() {
        gameObject.SetActive(false);
    }
}
