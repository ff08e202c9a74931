/*
 * Ramps the exhaust particle emission rate up while the bike drives forward and down otherwise.
 * BikeController calls it once per physics step, so Time.deltaTime here is the fixed step.
 */
using UnityEngine;

public class Exhaust : MonoBehaviour
{

    public float minimumEmissionRate;
    public float maximumEmissionRate;
    public float emissionGainRate;
    public float emissionLossRate;

    private ParticleSystem particles;

    // Use this for initialization
    void Start()
    {
        particles = GetComponent<ParticleSystem>();	
		particles.Play();

    }

    public void UpdateParticles(bool isMovingForward)
    {
        if (isMovingForward)
        {
            var emissionModule = particles.emission;
            // Reads the current rate as constantMax and adds the gain per second, so 10 + 20 ×
            // 0.02 gives 10.4, then clamps the result between the minimum and maximum.
            var nextEmissionRate = emissionModule.rate.constantMax + emissionGainRate * Time.deltaTime;
            var clampedNextEmissionRate = Mathf.Clamp(nextEmissionRate, minimumEmissionRate, maximumEmissionRate);
            emissionModule.rate = new ParticleSystem.MinMaxCurve(clampedNextEmissionRate);
        }
        else
        {
            var emissionModule = particles.emission;
            // The same step downward at the loss rate; the clamp holds the rate at
            // minimumEmissionRate instead of letting it fall below.
            var nextEmissionRate = emissionModule.rate.constantMax - emissionLossRate * Time.deltaTime;
            var clampedNextEmissionRate = Mathf.Clamp(nextEmissionRate, minimumEmissionRate, maximumEmissionRate);
            emissionModule.rate = new ParticleSystem.MinMaxCurve(clampedNextEmissionRate);
        }
    }

}
