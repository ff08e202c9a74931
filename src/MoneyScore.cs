/*
 * Queues points from AddPoints and moves them into pointsEarned a few per frame, refreshing the
 * text and playing the audio, which pauses after minSoundWait idle seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyScore : MonoBehaviour
{
    [Range(1, 100)]
    public int pointAddingSpeed;
    public float minSoundWait;

    [HideInInspector]
    public int pointsEarned;

    int pendingPoints;
    Text text;
    AudioSource audio;
    float waitAccum;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        text = GetComponentInChildren<Text>();
    }

    void Update()
    {
        if (pendingPoints > 0) {
            if(!audio.isPlaying) audio.Play();
            // Caps each step at what remains: 250 pending at speed 100 adds 100, 100, then 50.
            int step = Mathf.Min(pointAddingSpeed, pendingPoints);
            pendingPoints -= step;
            pointsEarned += step;
            text.text = string.Format("${0:n0}", pointsEarned);
        } else if(audio.isPlaying) {
            waitAccum += Time.deltaTime;
            if(waitAccum >= minSoundWait) {
                audio.Pause();
                waitAccum = 0;
            }
        }
    }

    public void AddPoints(int amount)
    {
        // Only queues the amount; Update does the counting.
        pendingPoints += amount;
    }
}
