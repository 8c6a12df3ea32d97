/*
 * Exposes a static Instance reference and has no behavior of its own.
 */
using UnityEngine;

public class AdColony_Manager : MonoBehaviour
{
    public static AdColony_Manager Instance = null;
}
