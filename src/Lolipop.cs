using UnityEngine;

/// <summary>
/// Marks a floating candy prop: FloatPropGroup bobs every child that carries it (the pick-up itself is
/// handled by Runner through the candy tags).
/// </summary>
public class Lolipop : MonoBehaviour {
}
