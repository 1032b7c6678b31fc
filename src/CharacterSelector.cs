using UnityEngine;

/// <summary>
/// A player's cursor in the character select scene.
/// </summary>
public class CharacterSelector : MonoBehaviour {
}
