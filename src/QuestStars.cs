/*
 * Paints three star images from the earned flags of a quest's three tiers, filling them from the
 * left.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestStars : MonoBehaviour {

    public Sprite starComplete;
    public Sprite starIncomplete;

    public Image star1;
    public Image star2;
    public Image star3;

    private QuestItem callback;

    private bool isStar1Finished;
    private bool isStar2Finished;
    private bool isStar3Finished;

    /// <summary>
    /// Each flag comes from QuestPart.IsStarEarned, which is true only when that tier's goal is met
    /// and its reward claimed.
    /// </summary>
    public void Initialize(QuestItem callback, bool isStar1Finished, bool isStar2Finished, bool isStar3Finished) {
        this.callback = callback;
        
        this.isStar1Finished = isStar1Finished;
        this.isStar2Finished = isStar2Finished;
        this.isStar3Finished = isStar3Finished;

        // Only the highest earned tier decides the count: if tier 2 is earned, stars 1 and 2 show
        // complete whatever tier 1's flag says.
        if(isStar3Finished) {
            star1.sprite = starComplete;
            star2.sprite = starComplete;
            star3.sprite = starComplete;
        } else if(isStar2Finished) {
            star1.sprite = starComplete;
            star2.sprite = starComplete;
            star3.sprite = starIncomplete;
        } else if(isStar1Finished) {
            star1.sprite = starComplete;
            star2.sprite = starIncomplete;
            star3.sprite = starIncomplete;
        } else {
            star1.sprite = starIncomplete;
            star2.sprite = starIncomplete;
            star3.sprite = starIncomplete;
        }
    }
    
}
