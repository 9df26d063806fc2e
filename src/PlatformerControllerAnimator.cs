using UnityEngine;

/// <summary>
/// Animates a character; a rotation constraint on such a character keeps only its w rotation.
/// </summary>
public class PlatformerControllerAnimator : MonoBehaviour
{
}
