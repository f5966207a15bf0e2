using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// On the prefab UI/Qte/Qte Panel, shown by GameGUI on EnterQteMode and removed on ExitQteMode: holds the
/// round's level and plays the title's entry.
/// </summary>
public class QtePanel : MonoBehaviour {
    private int qteLevel;

    public void setQteLevel(int level) {
        qteLevel = level;
    }

    /// <summary>
    /// The child Title springs in from nothing; its Label shows the round's level.
    /// </summary>
    public void ShowTitleAnimation() {
        Transform title = transform.FindChild("Title");
        title.FindChild("Label").GetComponent<UILabel>().text = "Lv." + qteLevel;
        title.localScale = Vector3.zero;
        HOTween.To(title, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }
}
