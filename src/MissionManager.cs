/*
 * Tracks leftmove; ContinueBonus adds continuemove[type], so with Scene's list {5, 10} type 1 adds
 * 10 moves, and a type past the list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    public int leftmove;
    public List<int> continuemove;

    void Awake()
    {
        Instance = this;
    }

    public void ContinueBonus(int type)
    {
        leftmove += continuemove[type];
    }
}
