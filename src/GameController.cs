/*
 * Awake publishes the instance; SetGameState stores the new state and then raises
 * onGameStateChanged with the old and new one, and StartGame and GameOver are shortcuts to it.
 * RegistPlayer only stores the player; onPlayerReady fires when SetPlayerReady is called.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the game's state and its player, and tells listeners when either changes.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum GameState
    {
        Inited,
        PrepareThings,
        Gaming,
        Over
    }

    public static GameController Instance { get; private set; }

    public event Action<GameController, GameState, GameState> onGameStateChanged;
    public event Action<GameController, PlayerBase> onPlayerReady;

    public PlayerBase player;

    public GameState State { get; private set; }

    public bool IsGaming
    {
        get { return State == GameState.Gaming; }
    }

    void Awake()
    {
        Instance = this;
    }

    public void SetGameState(GameState state)
    {
        // The event fires even when the state does not change, with old equal to new.
        var oldState = State;
        State = state;

        if (onGameStateChanged != null)
        {
            onGameStateChanged(this, oldState, state);
        }
    }

    public void StartGame()
    {
        SetGameState(GameState.Gaming);
    }

    public void GameOver()
    {
        SetGameState(GameState.Over);
    }

    public void RegistPlayer(PlayerBase player)
    {
        this.player = player;
    }

    public void SetPlayerReady()
    {
        if (onPlayerReady != null)
        {
            onPlayerReady(this, player);
        }
    }
}
