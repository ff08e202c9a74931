/*
 * Holds the current screen or play phase as a static enum starting at GAME_OPENED.
 */
using UnityEngine;

public class GameStateManager {

	public enum GameState {
		GAME_OPENED, SHOP, SETTINGS, GARAGE, LEVELS, 
		PLAY, PLAY_COUNT_DOWN, PAUSE, GAME_OVER, GAME_WON}
	public static GameState gameState = GameState.GAME_OPENED;
}
