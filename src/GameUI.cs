/*
 * Marks a screen object with the GAMESTATE that GameManager.SetGameState compares against.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    public GAMESTATE m_GameState;
}
