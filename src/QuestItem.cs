/*
 * Shows one three-tier quest: it loads the progress count and per-tier claim flags from
 * GameManager under the quest type's name, picks the current tier, and passes that tier's goal and
 * reward, plus the star states, to the child QuestButton, QuestStars and QuestProgress. Initialize
 * must run first, because it finds those children and sets the current part that OnButtonPressed
 * and IsQuestClaimable read. Claiming pays the reward, stores the flag and re-runs Initialize,
 * which moves the display on to the next tier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QuestItem : MonoBehaviour {

    public QuestType questType;

    public Text taskText;
    [Tooltip("Place '{}' where you want to substitute the countTask variable in.")]
    public string taskName;

    public int currentCount;

    public QuestPart part1;
    public QuestPart part2;
    public QuestPart part3;

    private QuestButton questButton;
    private QuestStars questStars;
    private QuestProgress questProgress;

    private QuestPart currentPart;

    public enum QuestType {
        FRONT_FLIP, BACK_FLIP, PERFECT_LANDING,
        WHEELIE, STOPPIE, CRASH
    }

    [Serializable]
    public class QuestPart {
        public int goal;
        public int reward;

        public bool isRewardClaimed;

        [HideInInspector]
        public int partNumber;

        /// <summary>
        /// A star counts only once the tier's goal is reached and its reward has been claimed.
        /// </summary>
        public bool IsStarEarned(int currentCount) {
            return currentCount >= goal && isRewardClaimed;
        }

        public bool ShouldClaimReward(int currentCount) {
            return currentCount >= goal && !isRewardClaimed;
        }
    }

    public bool Initialize() {
        questButton = GetComponentInChildren<QuestButton>();
        questStars = GetComponentInChildren<QuestStars>();
        questProgress = GetComponentInChildren<QuestProgress>();
        LoadData();
        SetUp();

        // True when the chosen tier's goal is met but its reward has not yet been taken.
        return currentPart.ShouldClaimReward(currentCount);
    }

    private void LoadData() {
        currentCount = GameManager.gameManager.GetQuestCurrentCount(questType.ToString());

        part1.isRewardClaimed = GameManager.gameManager.GetQuestIsRewardClaimed(questType.ToString(), 1);
        part2.isRewardClaimed = GameManager.gameManager.GetQuestIsRewardClaimed(questType.ToString(), 2);
        part3.isRewardClaimed = GameManager.gameManager.GetQuestIsRewardClaimed(questType.ToString(), 3);
    }

    private void SetUp() {
        currentPart = null;
        // The first tier whose goal is unmet or whose reward is unclaimed becomes current. For
        // example, with goals 10/25/50, a count of 30, tier 1 claimed and tier 2 not, tier 2 is
        // chosen and offers its reward.
        if (currentCount < part1.goal || !part1.isRewardClaimed) {
            currentPart = part1;
            currentPart.partNumber = 1;
        } else if(currentCount < part2.goal || !part2.isRewardClaimed) {
            currentPart = part2;
            currentPart.partNumber = 2;
        } else if(currentCount < part3.goal || !part3.isRewardClaimed) {
            currentPart = part3;
            currentPart.partNumber = 3;
        } else if(currentPart == null) {
            currentPart = part3;
            currentPart.partNumber = 3;
        }

        questButton.Initialize(this, currentPart.reward, currentPart.ShouldClaimReward(currentCount), part3.isRewardClaimed);
        questStars.Initialize(this, part1.IsStarEarned(currentCount), part2.IsStarEarned(currentCount), part3.IsStarEarned(currentCount));
        questProgress.Initialize(this, currentCount, currentPart.goal);

        SetTaskName(currentPart.goal);
    }

    private void SetTaskName(int countNumber) {
        taskText.text = taskName.Replace("{}", countNumber.ToString());
    }

    public void OnButtonPressed() {
        GameManager.instance.GetComponent<GameManager>().AddMoney(currentPart.reward);

        currentPart.isRewardClaimed = true;
        // The flag is stored before Initialize runs, because its LoadData re-reads the flags;
        // otherwise the tier would revert to unclaimed.
        GameManager.gameManager.SetQuestRewardClaimed(questType.ToString(), currentPart.partNumber);

        GameManager.SavePreferences();
        Initialize();

        transform.parent.GetComponent<AudioSource>().Play();
    }

    public bool IsQuestClaimable() {
        return currentPart.ShouldClaimReward(currentCount);
    }
}
