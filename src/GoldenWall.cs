/*
 * Ends the level when something enters this trigger. The first entry, unless the game is already
 * over, sets new break forces on the bike and rider. It then declares victory or game over
 * depending on the level's saved completion and its goals. isBikeCaptured makes later entries do
 * nothing.
 */
using UnityEngine;

public class GoldenWall : MonoBehaviour
{
    public float bikeBreakForce;
    public float riderBreakForce;

    public LayerMask bikeLayerMask;

    public Victory victoryScreen;
    public GameOver gameOverScreen;

    private bool isBikeCaptured;

    void OnTriggerEnter2D(Collider2D collider)
    {

        if (!isBikeCaptured && GameStateManager.gameState != GameStateManager.GameState.GAME_OVER)
        {
            isBikeCaptured = true;
            // change joint break force of the bike/rider
            // it needs to break since the collision is not triggered
            GameObject.FindGameObjectWithTag("Bike").GetComponent<BikeController>().SetJointBreakForce(bikeBreakForce);
            GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().SetJointBreakForce(riderBreakForce);



            // A level already marked complete is won regardless of its goals.
            if (GameManager.GetLevelData(GameManager.selectedLevelIndex).isComplete)
            {
                GameStateManager.gameState = GameStateManager.GameState.GAME_WON;
                victoryScreen.RevealVictoryScreen();
            }
            else
            {
                Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();

                // With the goals met, the level is marked complete, flagged as just completed for
                // rewards, and saved after the victory screen starts its delayed reveal.
                if (goals.IsLevelComplete())
                {
                    GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
                    levelData.isComplete = true;

                    LevelRewards.hasJustCompletedLevel = true;
                    GameStateManager.gameState = GameStateManager.GameState.GAME_WON;

                    victoryScreen.RevealVictoryScreen();
                    GameManager.SaveLevelData(levelData);
                }
                else
                {
                    // Unmet goals end the run as a loss.
                    GameStateManager.gameState = GameStateManager.GameState.GAME_OVER;
                    gameOverScreen.RevealGameOverScreen();
                }
            }
        }
    }
}
