/*
 * Runs the victory screen after a level is won. RevealVictoryScreen waits screenRevealDelay, then
 * shows the screen, unlocks the next level, plays the sound, and saves the score and money. After
 * gameStopDelay it freezes every rigidbody. The double-cash button is offered only for 500 points
 * or more with a rewarded video ready, and the ad's completion callback adds the points again.
 * Each button handler plays the canvas click sound before restarting or fading out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Victory : MonoBehaviour,
    AdManager.AdManagerRewardedVideoCallbacks
{
    public GameObject doubleCashButton;
    public float screenRevealDelay;
    public float gameStopDelay;
    public MoneyCounter moneyCounter;
    public PlayFader fader;
    public GameObject nextLevelButton;
    public AudioSource victorySound;

    private bool isOpened;

    private IEnumerator RevealScreenDelayed()
    {
        yield return new WaitForSeconds(screenRevealDelay);
        RevealScreen();
    }

    public void RevealVictoryScreen()
    {
        StartCoroutine(RevealScreenDelayed());
    }

    public void OnRestartClicked()
    {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
        GameManager.RestartLevel();
    }

    public void OnExitClicked()
    {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
        fader.Hide(false);
    }

    public void OnNextLevelClicked()
    {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();

        // On the level whose index equals PLAY_SCENES_CREATED, Next behaves like Exit.
        if (GameManager.selectedLevelIndex == GameManager.PLAY_SCENES_CREATED)
        {
            fader.Hide(false);
        }
        else
        {
            fader.Hide(true);
        }
    }

    public void RevealScreen()
    {
        // The button also stays hidden when no rewarded video is loaded or the level-ended
        // placement cannot show one.
        if (moneyCounter.moneyScore.pointsEarned < 500)
        {
            doubleCashButton.gameObject.SetActive(false); // hide doubleCash option if earned points are less than
        }                                                 // 500.
        else if (!AdManager.instance.IsRewardedVideoLoaded() || !AdManager.instance.CanShowRewardedVideo(AdManager.placementLevelEnded))
        {
            doubleCashButton.gameObject.SetActive(false);
        }

        GetComponent<CanvasGroup>().alpha = 1; //this makes everything fully visible
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        this.gameObject.SetActive(true);
        GetComponent<Animator>().SetBool("Opened", true);
        // Physics keeps running for gameStopDelay seconds before everything is frozen.
        StartCoroutine(SetAllKinematic());

        GameManager.UnlockNextLevelAtVictory();

        victorySound.pitch = Random.Range(0.95f, 1.05f);
        victorySound.Play();
        SaveScore();

        // The quest counter goes up by 1 on every victory.
        GameManager.gameManager.IncrementCurrentQuestCount(QuestItem.QuestType.CRASH.ToString(), 1);
    }

    private void SaveScore()
    {
        // The total is the run's points plus the level reward, so 420 + 100 gives 520. The counter
        // is reset to show this total, and the same total goes into the high score and the
        // player's money.
        int earnedMoney = moneyCounter.moneyScore.pointsEarned + LevelRewards.GetReward();

        moneyCounter.Initialize(earnedMoney);

        GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
        levelData.plays++;
        levelData.UpdateHighScore(earnedMoney);
        GameManager.SaveLevelData(levelData);

        FacebookManager.instance.LogLevelCompletedEvent(levelData.plays);
        GameObject.FindGameObjectWithTag("UnityAnalytics").GetComponent<LevelComplete>().SendCustomEvent();

        GameManager.instance.GetComponent<GameManager>().AddMoney(earnedMoney);
    }

    private IEnumerator SetAllKinematic()
    {
        yield return new WaitForSeconds(gameStopDelay);
        // Makes every Rigidbody2D in the scene kinematic, which stops all motion, then stops the
        // money counter.
        Rigidbody2D[] bodies = (Rigidbody2D[])GameObject.FindObjectsOfType(typeof(Rigidbody2D));
        foreach (Rigidbody2D r in bodies) r.isKinematic = true;
        moneyCounter.StopCounting();
    }

    /// <summary>
    /// Asks the ad manager to show the level-ended rewarded video with this object as the callback
    /// receiver; otherwise it only logs why the video cannot be shown.
    /// </summary>
    public void DoubleCashPressed()
    {
        if (AdManager.instance.IsRewardedVideoLoaded())
        {
            print("VIDEO AD: Video has been loaded.");

            if (AdManager.instance.CanShowRewardedVideo(AdManager.placementLevelEnded))
            {
                print("VIDEO AD: Can show a rewarded video now.");
                AdManager.instance.ShowRewardedVideo(this, AdManager.placementLevelEnded);
            }
            else
            {
                print("VIDEO AD: Can't show the video at the moment....");
            }
        }
        else
        {
            print("VIDEO AD: Video has not been loaded yet.");
        }
    }

    public IEnumerator OnRewardedVideoClosedAndFinished()
    {
        // Adds the counter's earned points to the money a second time and hides the button so it
        // cannot be pressed again.
        GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.GetPointsEarned());
        moneyCounter.CoinsDoubled();
        doubleCashButton.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// A video closed before finishing gives no reward.
    /// </summary>
    public IEnumerator OnRewardedVideoClosedIncompleted()
    {
        yield return null;
    }

}
