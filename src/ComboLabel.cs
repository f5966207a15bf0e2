using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// On the prefab UI/ComboLabel (beside its UILabel): shows the hit count with a pop and hides once no hit
/// has come for a combo window.
/// </summary>
public class ComboLabel : MonoBehaviour {
    // Hits this close together count as a combo (AnimController's 1.5 s combo timer).
    private const float comboWindow = 1.5f;

    public void SetNum(int count) {
        gameObject.SetActive(true);
        GetComponent<UILabel>().text = count.ToString();
        transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        CancelInvoke("Hide");
        Invoke("Hide", comboWindow);
    }

    private void Hide() {
        gameObject.SetActive(false);
    }
}
