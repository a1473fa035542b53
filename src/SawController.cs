using UnityEngine;

/// <summary>
/// Whether the kick button is held, for the saw levels.
/// </summary>
public class SawController : MonoBehaviour
{
    public static bool isPressed;
}
