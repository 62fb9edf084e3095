using UnityEngine;

/// <summary>
/// The sprites of a barrier that take the scene's item colour.
/// </summary>
public class BarrierColor : MonoBehaviour
{
    public SpriteRenderer[] spr;
}
