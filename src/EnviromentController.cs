/*
 * Changes weather effects and scene lighting as the spawner's active wave index rises, and dims
 * the lights while a boss is present. Start hides the snow, lightning and fire objects, gathers
 * the fire particle systems with their emission set to zero, and records each light's starting
 * intensity. Each frame Update reads the spawner through the GameManager, shows snow below index
 * 5, lightning for 5 to 7 and fire for 8 and 9, fades the light color across these bands and sets
 * a target intensity per light. The boss block then steps the actual intensities toward those
 * targets, or toward a fraction of them while a boss is in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnviromentController : MonoBehaviour {
    //snow
    public GameObject snowWeatherObject;
    /// <summary>
    /// Units per second the snow object sinks during the lightning waves; lowerSnowTime is how many
    /// seconds it sinks before being hidden, and it is not restored afterwards.
    /// </summary>
    public float lowerSnowSpeed = 0.002f;
    public float lowerSnowTime = 5;

    //lightning
    public GameObject lightningWeatherObject;

    //fire
    public GameObject fireWeatherObject;
    public List<GameObject> fireParticleObjects;
    /// <summary>
    /// Emission rate every fire particle system ramps up to; Start takes it from the first child
    /// found with a nonzero rate.
    /// </summary>
    private float fireParticlesMax = 0;
    /// <summary>
    /// Added to each fire emission rate once per frame, so the ramp speed depends on frame rate.
    /// </summary>
    public float fireParticlesIncreaseRate = 5;

    //Level manager to get enemySpawner access
    public GameObject gameManagerObject;
    private GameManager gameManagerScript;
    private EnemySpawner enemySpawnerScript;

    //Original Things
    public GameObject mainLight;
    /// <summary>
    /// Target intensities: Update sets them to the starting intensity times the band factor, and
    /// the boss block moves each light toward them, while the original fields keep the values read
    /// in Start.
    /// </summary>
    private float mainLightIntensity;
    private float originalMainIntensity;
    public GameObject secondLightA;
    private float secondLightAIntensity;
    private float originalSecondLightAIntensity;
    public GameObject secondLightB;
    private float secondLightBIntensity;
    private float originalSecondLightBIntensity;
    public Color firstLightColor;
    public Color secondLightColor;
    public Color thirdLightColor;
    /// <summary>
    /// Seconds into the current color fade; switchToSecond and switchToThird each reset it once,
    /// when their band first runs.
    /// </summary>
    public float timerToChange;
    /// <summary>
    /// Fraction of a light's target intensity added or removed per frame while dimming or
    /// brightening.
    /// </summary>
    public float lightDecreaseAmount = 0.005f;
    /// <summary>
    /// Fraction of the target intensity the lights settle at while a boss is in the scene.
    /// </summary>
    public float bossLightIntensity = 0.5f;
    public float lightningLightIntensity = 0.75f;
    public float fireLightIntensty = 0.6f;
    public float timeToChangeColor = 10;
    public bool switchToSecond = true;
    public bool switchToThird = true;
    // Use this for initialization
    void Start () {
        if (gameManagerObject) {
            gameManagerScript = gameManagerObject.GetComponent<GameManager>();
        }

        if (snowWeatherObject) {
            snowWeatherObject.SetActive(false);
        }

        if (fireWeatherObject) {
            fireParticleObjects = new List<GameObject>();
            // GetComponentsInChildren includes fireWeatherObject itself, so its own particle
            // system is gathered too if it has one; each rate is zeroed so the fire ramps up from
            // nothing in the fire waves.
            foreach (Transform subChild in fireWeatherObject.GetComponentsInChildren<Transform>()) {
                if (subChild.gameObject.particleSystem) {
                    fireParticleObjects.Add(subChild.gameObject);
                    if(fireParticlesMax == 0)
                    {
                        fireParticlesMax = subChild.gameObject.particleSystem.emissionRate;
                    }
                    subChild.gameObject.particleSystem.emissionRate = 0;
                }
            }
            fireWeatherObject.SetActive(false);
        }

        if (lightningWeatherObject) {
            lightningWeatherObject.SetActive(false);
        }

        if (mainLight)
        {
            // Every light starts at firstLightColor, the starting point of the first fade.
            mainLight.light.color = firstLightColor;
            mainLightIntensity = mainLight.light.intensity;
            originalMainIntensity = mainLightIntensity;
        }
        if (secondLightA)
        {
            secondLightA.light.color = firstLightColor;
            secondLightAIntensity = secondLightA.light.intensity;
            originalSecondLightAIntensity = secondLightAIntensity;
        }
        if (secondLightB)
        {
            secondLightB.light.color = firstLightColor;
            secondLightBIntensity = secondLightB.light.intensity;
            originalSecondLightBIntensity = secondLightBIntensity;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Nothing runs until Start has found a GameManager; the spawner is read from it every
        // frame rather than cached once.
        if ( gameManagerScript != null ) {
            if (gameManagerScript.enemySpawnerScript != null) {
                enemySpawnerScript = gameManagerScript.enemySpawnerScript;

                if (enemySpawnerScript != null) {
                    //Snow for first 5 waves
                    if (enemySpawnerScript.activeWaveNum < 5)
                    {
                        // Below index 5 only snow is shown, and its particles restart if they have
                        // stopped.
                        if (lightningWeatherObject.activeSelf)
                        {
                            lightningWeatherObject.SetActive(false);
                        }
                        if (fireWeatherObject.activeSelf)
                        {
                            fireWeatherObject.SetActive(false);
                        }
                        if (!snowWeatherObject.activeSelf)
                        {
                            snowWeatherObject.SetActive(true);
                        }
                        if (snowWeatherObject.particleSystem && !snowWeatherObject.particleSystem.isPlaying)
                        {
                            snowWeatherObject.particleSystem.Play();
                        }
                    }
                    //Lightning for waves 5-7
                    else if (enemySpawnerScript.activeWaveNum < 8)
                    {
                        // Index 5 to 7: lightning is shown and fire hidden.
                        if (!lightningWeatherObject.activeSelf)
                        {
                            lightningWeatherObject.SetActive(true);
                        }
                        if (fireWeatherObject.activeSelf)
                        {
                            fireWeatherObject.SetActive(false);
                        }
                        if (snowWeatherObject.activeSelf)
                        {
                            // The snow sinks at lowerSnowSpeed per second for lowerSnowTime
                            // seconds, then is hidden; 0.002 for 5 seconds lowers it 0.01 units.
                            lowerSnowTime -= Time.deltaTime;
                            snowWeatherObject.transform.position += -Vector3.up.normalized * (lowerSnowSpeed * Time.deltaTime);
                            if(lowerSnowTime <= 0)
                            {
                                snowWeatherObject.SetActive(false);
                            }
                        }
                        if (lightningWeatherObject.particleSystem && !lightningWeatherObject.particleSystem.isPlaying)
                        {
                            lightningWeatherObject.particleSystem.Play();
                        }

                        // switchToSecond is true only until this band first runs, so the fade
                        // timer restarts from 0 just once.
                        if (switchToSecond)
                        {
                            timerToChange = 0;
                            switchToSecond = false;
                        }

                        if (timerToChange < timeToChangeColor)
                        {
                            if (timeToChangeColor != 0)
                            {
                                // Example: timeToChangeColor 10 and timerToChange 2.5 give 0.25, a
                                // color a quarter of the way from the first to the second color;
                                // alpha stays that of firstLightColor, since only r, g and b are
                                // set.
                                float percentChange = timerToChange / timeToChangeColor;
                                Color newColor = firstLightColor;
                                newColor.r = firstLightColor.r + percentChange * (secondLightColor.r - firstLightColor.r);
                                newColor.g = firstLightColor.g + percentChange * (secondLightColor.g - firstLightColor.g);
                                newColor.b = firstLightColor.b + percentChange * (secondLightColor.b - firstLightColor.b);

                                if (mainLight)
                                {
                                    mainLight.light.color = newColor;
                                }
                                if (secondLightA)
                                {
                                    secondLightA.light.color = newColor;
                                }
                                if (secondLightB)
                                {
                                    secondLightB.light.color = newColor;
                                }
                            }

                            timerToChange += Time.deltaTime;
                        }
                        else if (timerToChange > timeToChangeColor)
                        {
                            // Once the timer passes the fade length it is clamped and the final
                            // second color is applied exactly; from then on the timer equals the
                            // length and neither branch runs again.
                            timerToChange = timeToChangeColor;

                            if (timeToChangeColor != 0)
                            {
                                float percentChange = timerToChange / timeToChangeColor;
                                Color newColor = firstLightColor;
                                newColor.r = firstLightColor.r + percentChange * (secondLightColor.r - firstLightColor.r);
                                newColor.g = firstLightColor.g + percentChange * (secondLightColor.g - firstLightColor.g);
                                newColor.b = firstLightColor.b + percentChange * (secondLightColor.b - firstLightColor.b);

                                if (mainLight)
                                {
                                    mainLight.light.color = newColor;
                                }
                                if (secondLightA)
                                {
                                    secondLightA.light.color = newColor;
                                }
                                if (secondLightB)
                                {
                                    secondLightB.light.color = newColor;
                                }
                            }
                        }

                        // Example: a starting intensity of 1 and lightningLightIntensity 0.75 give
                        // a target of 0.75, which the boss block below moves the light toward.
                        mainLightIntensity = originalMainIntensity * lightningLightIntensity;
                        secondLightAIntensity = originalSecondLightAIntensity * lightningLightIntensity;
                        secondLightBIntensity = originalSecondLightBIntensity * lightningLightIntensity;
                    }
                    //Fire for waves 8-9
                    else if (enemySpawnerScript.activeWaveNum < 10)
                    {
                        // Index 8 and 9; from index 10 on no band runs, and the weather, colors
                        // and targets stay as last set.
                        if (lightningWeatherObject.activeSelf)
                        {
                            lightningWeatherObject.SetActive(false);
                        }
                        if (!fireWeatherObject.activeSelf)
                        {
                            fireWeatherObject.SetActive(true);
                        }
                        if (snowWeatherObject.activeSelf)
                        {
                            snowWeatherObject.SetActive(false);
                        }
                        if (lightningWeatherObject.particleSystem && !lightningWeatherObject.particleSystem.isPlaying)
                        {
                            lightningWeatherObject.particleSystem.Play();
                        }
                        // Each fire system rises by fireParticlesIncreaseRate per frame and is
                        // clamped at fireParticlesMax; rate 5 and max 50 reach full emission after
                        // 10 frames from zero.
                        int fireParticlesCount = fireParticleObjects.Count;
                        for (int i = 0; i < fireParticlesCount; i++)
                        {
                            if(!fireParticleObjects[i].particleSystem.isPlaying)
                            {
                                fireParticleObjects[i].particleSystem.Play();
                            }
                            if (fireParticleObjects[i].particleSystem.emissionRate < fireParticlesMax)
                            {
                                fireParticleObjects[i].particleSystem.emissionRate += fireParticlesIncreaseRate;
                            }else if(fireParticleObjects[i].particleSystem.emissionRate > fireParticlesMax)
                            {
                                fireParticleObjects[i].particleSystem.emissionRate = fireParticlesMax;
                            }
                        }

                        if (switchToThird)
                        {
                            // Restarts the timer for the second fade, which runs from the second
                            // color to the third.
                            timerToChange = 0;
                            switchToThird = false;
                        }
                        if (timerToChange < timeToChangeColor)
                        {
                            if (timeToChangeColor != 0)
                            {
                                float percentChange = timerToChange / timeToChangeColor;
                                Color newColor = firstLightColor;
                                // Same interpolation as the first fade, but from secondLightColor
                                // toward thirdLightColor, with alpha still taken from
                                // firstLightColor.
                                newColor.r = secondLightColor.r + percentChange * (thirdLightColor.r - secondLightColor.r);
                                newColor.g = secondLightColor.g + percentChange * (thirdLightColor.g - secondLightColor.g);
                                newColor.b = secondLightColor.b + percentChange * (thirdLightColor.b - secondLightColor.b);

                                if (mainLight)
                                {
                                    mainLight.light.color = newColor;
                                }
                                if (secondLightA)
                                {
                                    secondLightA.light.color = newColor;
                                }
                                if (secondLightB)
                                {
                                    secondLightB.light.color = newColor;
                                }
                            }

                            timerToChange += Time.deltaTime;
                        }
                        else if (timerToChange > timeToChangeColor)
                        {
                            timerToChange = timeToChangeColor;

                            if (timeToChangeColor != 0)
                            {
                                float percentChange = timerToChange / timeToChangeColor;
                                Color newColor = firstLightColor;
                                newColor.r = secondLightColor.r + percentChange * (thirdLightColor.r - secondLightColor.r);
                                newColor.g = secondLightColor.g + percentChange * (thirdLightColor.g - secondLightColor.g);
                                newColor.b = secondLightColor.b + percentChange * (thirdLightColor.b - secondLightColor.b);

                                if (mainLight)
                                {
                                    mainLight.light.color = newColor;
                                }
                                if (secondLightA)
                                {
                                    secondLightA.light.color = newColor;
                                }
                                if (secondLightB)
                                {
                                    secondLightB.light.color = newColor;
                                }
                            }
                        }

                        mainLightIntensity = originalMainIntensity * fireLightIntensty;
                        secondLightAIntensity = originalSecondLightAIntensity * fireLightIntensty;
                        secondLightBIntensity = originalSecondLightBIntensity * fireLightIntensty;
                    }
                }
            }
            //Dim the lights while a boss is in the scene
            if (gameManagerScript.bossInScene)
            {
                // Runs whether or not a spawner exists; dimming needs a nonzero main target, and
                // the second lights follow the main light's check.
                if (mainLight && mainLightIntensity != 0)
                {
                    // Example: a target of 0.75 and bossLightIntensity 0.5 give a floor of 0.375;
                    // with lightDecreaseAmount 0.005 the main light loses 0.00375 per frame until
                    // it drops below 0.375, and the next frame sets all three lights to their boss
                    // levels.
                    float bossLow = mainLightIntensity * bossLightIntensity;

                    float curMainIntensity = mainLight.light.intensity;
                    float curFractionalIntesity = curMainIntensity / mainLightIntensity;

                    if (curMainIntensity > bossLow)
                    {
                        mainLight.light.intensity -= lightDecreaseAmount * mainLightIntensity;
                        secondLightA.light.intensity -= lightDecreaseAmount * secondLightAIntensity;
                        secondLightB.light.intensity -= lightDecreaseAmount * secondLightBIntensity;
                    }
                    else if (curMainIntensity < bossLow)
                    {
                        mainLight.light.intensity = bossLow;
                        secondLightA.light.intensity = secondLightAIntensity * bossLightIntensity;
                        secondLightB.light.intensity = secondLightBIntensity * bossLightIntensity;
                    }
                }
            }
            else
            {
                if (mainLight)
                {
                    float curMainIntensity = mainLight.light.intensity;
                    // Without a boss, lights rise by the same per-frame step until the main light
                    // passes its target and are then set exactly to the targets; a light above a
                    // new, lower target is set down to it in one step.
                    if (curMainIntensity != mainLightIntensity)//Brighten
                    {
                        if (mainLight.light.intensity < mainLightIntensity)
                        {
                            mainLight.light.intensity += lightDecreaseAmount * mainLightIntensity;
                            secondLightA.light.intensity += lightDecreaseAmount * secondLightAIntensity;
                            secondLightB.light.intensity += lightDecreaseAmount * secondLightBIntensity;
                        }
                        else if (curMainIntensity > mainLightIntensity)
                        {
                            mainLight.light.intensity = mainLightIntensity;
                            secondLightA.light.intensity = secondLightAIntensity;
                            secondLightB.light.intensity = secondLightBIntensity;
                        }
                    }
                }
            }
        }
	}
}
