/*
 * Registers itself as Instance at Awake and holds the GameField object that Scene assigns.
 */
using UnityEngine;

public class MatchManager : MonoBehaviour
{
    public static MatchManager Instance;

    public GameObject GameField;

    void Awake()
    {
        Instance = this;
    }
}
