/*
 * Hides the on-screen controls once the game is over or won by clearing the Animator's Showing
 * flag; isHidden limits this to the first such frame.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{

    private bool isHidden;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameStateManager.gameState == GameStateManager.GameState.GAME_OVER
            || GameStateManager.gameState == GameStateManager.GameState.GAME_WON)
        {
            if (isHidden == false)
            {
                HideControlls();
                isHidden = true;
            }
        }

    }

    /// <summary>
    /// Counterpart of HideControlls, setting Showing to true.
    /// </summary>
    public void RevealControlls()
    {
        GetComponent<Animator>().SetBool("Showing", true);
    }

    public void HideControlls()
    {
        GetComponent<Animator>().SetBool("Showing", false);
    }
}
