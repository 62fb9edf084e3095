/*
 * Holds a TextMesh reference for other scripts to use.
 */
using UnityEngine;

public class DestinationObj : MonoBehaviour
{
    public TextMesh text;
}
