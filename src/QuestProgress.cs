/*
 * Draws a quest's progress as a "count / goal" label and a bar whose right edge moves to the
 * filled fraction of the panel width. The first Initialize places the bar at once, and later calls
 * animate it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuestProgress : MonoBehaviour {

    public Image progressBar;
    public Text progressText;

    private QuestItem callback;

    private bool isInitialized = false;

    public void Initialize(QuestItem callback, int currentCount, int totalCount) {
        this.callback = callback;

        // The count is clamped to 0..goal, so 30 of 25 shows "25 / 25" and a full bar.
        SetTaskProgress(Mathf.Clamp(currentCount, 0, totalCount), totalCount);
        SetProgressBar(Mathf.Clamp(currentCount, 0, totalCount), totalCount);
        // Set after the bar is placed, so only calls after the first one animate.
        isInitialized = true;
    }

    private void SetTaskProgress(int currentCount, int totalCount) {
        progressText.text = currentCount + " / " + totalCount;
    }

    private void SetProgressBar(int currentCount, int totalCount) {
        float panelWidth = (transform as RectTransform).rect.width;
        // For example, a panel width of 400 and 10 of 25 gives 0.4, so the bar's right offset
        // becomes 160.
        float newProgressWidthPercentage = (float) currentCount / (float) totalCount;
        RectTransform rect = ((RectTransform) progressBar.transform);

        if(isInitialized) {
            StartCoroutine(AnimateProgressFill(rect, panelWidth * newProgressWidthPercentage));
        } else {
            rect.offsetMax = new Vector2(panelWidth * newProgressWidthPercentage, rect.offsetMax.y);
        }
    }

    private IEnumerator AnimateProgressFill(RectTransform rect, float desiredWidth) {
        float duration = 1f;
        float elapsedTime = 0;
        float currentWidth = rect.offsetMax.x;
        Vector2 tempOffsetMax = new Vector2(0, rect.offsetMax.y);

        while (elapsedTime < duration) {
            elapsedTime += Time.deltaTime;

            var t = elapsedTime / duration;
            // Smootherstep curve 6t^5 - 15t^4 + 10t^3: it eases out of the start width and into
            // the target over one second.
            var progress = t * t * t * (t * (6f * t - 15f) + 10f);

            tempOffsetMax.x = currentWidth + (desiredWidth - currentWidth) * progress;
            rect.offsetMax = tempOffsetMax;
            yield return null;
        }
    }
}
