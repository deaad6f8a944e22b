using UnityEngine;

/// <summary>
/// A box drawn around a part of the world (the level's border); drawing is the engine's part.
/// </summary>
public class SelectionBox : MonoBehaviour
{
}
