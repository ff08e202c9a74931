/*
 * Sets the game-over best-score label. Start caches the stored score for the selected level, and
 * DetermineBestScore compares the run's points against that cached value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScore : MonoBehaviour {
	private int bestScore;
	
	
	private void Start() {
		GameManager.LevelData level = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		
		// Cached at Start because GameOver saves the new high score after calling
		// DetermineBestScore, so this keeps the best from before the run.
		bestScore = level.score;
	}
	
	
	public void DetermineBestScore(int pointsEarned) {
		Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();
		GameManager.LevelData level = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		
		// The level is completed and all of the goals were not met
		if (level.isComplete && !goals.IsLevelComplete()) {

			if (GameStateManager.gameState == GameStateManager.GameState.GAME_OVER) {
				if (pointsEarned > bestScore) {
					GetComponent<Text>().text = "new best Score!";
				} else {
					GetComponent<Text>().text = "Best " + string.Format("${0:n0}", bestScore);
				}
			}
		} else {
			GetComponent<Text>().text = "level not completed";
		}
	}
}
