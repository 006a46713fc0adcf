/*
 * Runs the in-game clock, switches lighting between day and night, rolls weather, and feeds time
 * and enemy-alert values to two FMOD events. Start reads settings, starts both FMOD instances and
 * launches four self-restarting coroutines: a 0.1 s clock tick, a 3 s light check, a weather roll
 * every weatherPeriod seconds and a 20 s alert check. The clock tick detects day/night changes,
 * saves the game at the switch to day, and starts fade coroutines for ambient colors, sun
 * intensity and vignette. Entering and leaving a house swaps the ambient target to the home colors
 * and back. EnemySpotted and EnemyDespotted ramp spottedEnemies, which is sent to FMOD as
 * EnemyCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using FMODUnity;

/// <summary>
/// Lighting states tracked in currentState.
/// </summary>
public enum EDayNightCycleStates { day, night };
/// <summary>
/// rain darkens the ambient sky and starts rain effects; normal stops them.
/// </summary>
public enum EWeatherStates { normal, rain };

public class CDayNightCycle : MonoBehaviour {

	public int currentDay = 1;
    /// <summary>
    /// Hours since midnight. The clock tick adds to it and resets it to 0 once it passes
    /// dayTimeMax.
    /// </summary>
    public float currentDayTime = 10.5f;
    /// <summary>
    /// In-game hours per real second, because each 0.1 s tick adds dayTimeSpeed times 0.1. At 0.5,
    /// a 24 hour day takes 48 s.
    /// </summary>
    public float dayTimeSpeed = 0.5f;
    public float dayTimeMax = 24f;

    /// <summary>
    /// The lighting state is day only strictly between nightEndsAt and nightStartsAt minus 2. With
    /// the defaults, night lighting therefore begins at 18, while IsNight stays false until after
    /// 20.
    /// </summary>
    public float nightStartsAt = 20f;
    public float nightEndsAt = 6f;
    /// <summary>
    /// Fade lengths in seconds; the rain and weather sky fades also use nightToDayLerpTime.
    /// </summary>
    public float nightToDayLerpTime = 4f;
    public float dayToNightLerpTime = 4f;

    public Color dayAmbientSkyColor;
    public Color dayAmbientEquatorColor;
    public Color nightAmbientSkyColor;
    public Color nightAmbientEquatorColor;
    public Color homeAmbientSkyColor;
    public Color homeAmbientEquatorColor;

    public Light directionalLight;
	public Text text;

    public float lightIntensityDay = 0.7f;
    public float lightIntensityNight = 0.1f;

    /// <summary>
    /// Last vignette intensity written by LerpVingetteIntesity; light-proximity fades start from
    /// this value.
    /// </summary>
    private float vignetteCurrentIntensity;
    public float vignetteLightIntensity = 0.3f;
    public float vignetteDarkIntensity = 0.6f;
    public bool lightNearby;
    private int lightsLayerMask;

    private int aiLayerMask;

    public Renderer waterRenderer;
    public Renderer uderwaterRenderer;

    [HideInInspector]
    public bool lightChanged;

    [HideInInspector]
    public VignetteAndChromaticAberration vignetteEffect;

    public UnityStandardAssets.ImageEffects.EdgeDetection edetectionEffect;

    private EDayNightCycleStates currentState;
    private float lightLerper;
    private bool lerped;

    [EventRef]
    public string FMODEvent_emb_main;
    private FMOD.Studio.EventInstance FMODEventInstance_emb_main;

    [EventRef]
    public string FMODEvent_music_main;
    private FMOD.Studio.EventInstance FMODEventInstance_music_main;
    /// <summary>
    /// Length in seconds of a one-unit alert ramp.
    /// </summary>
    public float EnemySpottedUpdateSpeed = 3f;
    /// <summary>
    /// Seconds waited between steps of an alert ramp.
    /// </summary>
    private float EnemySpottedUpdateTickRate = 0.01f;
    private float alreadyWaitingForEnemyySpottedSound = 0f;

    /// <summary>
    /// Alert level sent to both FMOD events as EnemyCount. It is a float because ramps move it a
    /// fraction per step, and ramps clamp it at 0.
    /// </summary>
    public float spottedEnemies;

    private Bloom bloomEffect;

    private CGameManager gameManager;
    /// <summary>
    /// Minutes part of currentDayTime, used for the text display.
    /// </summary>
    private int smallPartOfTime;
    /// <summary>
    /// Sun rotation captured in Start; each tick turns the y angle from this base.
    /// </summary>
    private Vector3 lightLocalRotation;

    public bool isInHouse;

    public EWeatherStates weatherCurrent;
    /// <summary>
    /// Seconds between weather rolls.
    /// </summary>
    public float weatherPeriod;

    /// <summary>
    /// When true, the night-to-day switch advances currentDay and saves, unless the player is dead.
    /// </summary>
    public bool bAutoSaveNeeded = true;


    // Use this for initialization
    void Start()
    {
        // A stored value of 0, which is also the default, turns edge detection off; any other
        // value turns it on. Without the effect assigned, the setting is ignored.
        int edetection = PlayerPrefs.GetInt("EdgeDetection", 0);
        if (edetectionEffect)
        {
            if (edetection == 0)
            {
                edetectionEffect.enabled = false;
            }
            else {
                edetectionEffect.enabled = true;
            }
        }


        // Read before the first tick rotates the light, so the base is the rotation set in the
        // scene.
        lightLocalRotation = directionalLight.transform.rotation.eulerAngles;

        vignetteEffect = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        bloomEffect = Camera.main.GetComponent<Bloom>();
        lightsLayerMask = LayerMask.GetMask("Light");
        aiLayerMask = LayerMask.GetMask("Attackable");

        // Both FMOD instances start with the current time and alert level; OnDestroy stops and
        // releases them.
        FMODEventInstance_emb_main = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_emb_main);
        FMODEventInstance_emb_main.start();
        FMODEventInstance_emb_main.setParameterValue("DayTime", currentDayTime);
        FMODEventInstance_emb_main.setParameterValue("EnemyCount", spottedEnemies);

        FMODEventInstance_music_main = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_music_main);
        FMODEventInstance_music_main.start();
        FMODEventInstance_music_main.setParameterValue("DayTime", currentDayTime);
        FMODEventInstance_music_main.setParameterValue("EnemyCount", spottedEnemies);

        GameObject gm = GameObject.Find("GAMEMANAGER");
        if (gm)
        {
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        }
        // Each of these coroutines starts itself again at its end, so each forms one endless loop.
        StartCoroutine(IsThereAnyLightAroundPlayer(3f));
        StartCoroutine(CorutinedUpdate());
        StartCoroutine(WeatherChanger());

        List<int> nighthours = new List<int>();
        nighthours.Add(11);
        nighthours.Add(0);

        List<int> dayhours = new List<int>();
        dayhours.Add(1);
        dayhours.Add(2);
        dayhours.Add(3);
        dayhours.Add(4);
        dayhours.Add(5);
        dayhours.Add(6);
        dayhours.Add(7);
        dayhours.Add(8);
        dayhours.Add(9);
        if (gameManager.clock)
        {
            gameManager.clock.SetNightHours(nighthours);
        }
        if (gameManager.clock)
        {
            gameManager.clock.SetDayHours(dayhours);
        }
        if (gameManager.clock)
        {
            // The first clock time is rounded to a whole hour, and Mathf.RoundToInt rounds halves
            // to even, so the default 10.5 gives 10. Later ticks pass the exact float.
            gameManager.clock.SetTime(Mathf.RoundToInt(currentDayTime));
        }

        // Start fades in from the opposite state's values, so the scene reaches the current state
        // over one fade time. Only the day branch fades the vignette out; the night branch sets
        // lightChanged so the first light check sets the vignette.
        if (currentDayTime > nightEndsAt && currentDayTime < (nightStartsAt - 2f)) //day
        {
            currentState = EDayNightCycleStates.day;
            StartCoroutine(LerpAmbientSkyColor(nightAmbientSkyColor, dayAmbientSkyColor, nightToDayLerpTime));
            StartCoroutine(LerpAmbientEquatorColor(nightAmbientEquatorColor, dayAmbientEquatorColor, nightToDayLerpTime));
            StartCoroutine(LerpLightIntesity(lightIntensityNight, lightIntensityDay, nightToDayLerpTime));
            StartCoroutine(LerpVingetteIntesity(vignetteDarkIntensity, 0f, dayToNightLerpTime));
            
        }
        else
        {
            currentState = EDayNightCycleStates.night;
            StartCoroutine(LerpAmbientSkyColor(dayAmbientSkyColor, nightAmbientSkyColor, dayToNightLerpTime));
            StartCoroutine(LerpAmbientEquatorColor(dayAmbientEquatorColor, nightAmbientEquatorColor, dayToNightLerpTime));
            StartCoroutine(LerpLightIntesity(lightIntensityDay, lightIntensityNight, dayToNightLerpTime));
            lightChanged = true;
        }

        // Applies the weather value set in the scene before the first roll.
        WeatherChanged();

        StartCoroutine(CheckIfMusicLag());

        // A scene that starts indoors runs MoveInHouse after the outdoor fades have started, so
        // both sets of fades run for a while.
        if (isInHouse)
        {
            MoveInHouse();
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        FMODEventInstance_emb_main.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        FMODEventInstance_music_main.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        FMODEventInstance_emb_main.release();
        FMODEventInstance_music_main.release();

    }

    /// <summary>
    /// Uses nightStartsAt and nightEndsAt directly, unlike the lighting switch. With the defaults,
    /// 19 has night lighting but IsNight returns false.
    /// </summary>
    public bool IsNight()
    {
        return  (currentDayTime > nightStartsAt || currentDayTime < nightEndsAt);
    }
    #region House
    /// <summary>
    /// Turns off the sun, fades ambient colors to the home colors over 1 s and stops rain.
    /// currentState keeps tracking the outside, so MoveOutHouse can restore it.
    /// </summary>
    public void MoveInHouse()
    {
        isInHouse = true;
        directionalLight.gameObject.SetActive(false);
        StartCoroutine(LerpAmbientSkyColor(RenderSettings.ambientSkyColor, homeAmbientSkyColor, 1f));
        StartCoroutine(LerpAmbientEquatorColor(RenderSettings.ambientSkyColor, homeAmbientEquatorColor, 1f));
        if (weatherCurrent == EWeatherStates.rain)
        {
            if (gameManager.weather)
            {
                gameManager.weather.StopAll();
            }
        }

    }

    /// <summary>
    /// Fades the ambient colors back to the current state's colors over 1 s and the sun intensity
    /// over nightToDayLerpTime. It then reruns WeatherChanged to restart rain and its darker sky if
    /// it is raining.
    /// </summary>
    public void MoveOutHouse()
    {
        isInHouse = false;
        directionalLight.gameObject.SetActive(true);

        if (currentState == EDayNightCycleStates.night)
        {
            StartCoroutine(LerpAmbientSkyColor(RenderSettings.ambientSkyColor, nightAmbientSkyColor, 1f));
            StartCoroutine(LerpAmbientEquatorColor(RenderSettings.ambientSkyColor, nightAmbientEquatorColor, 1f));
            StartCoroutine(LerpLightIntesity(lightIntensityDay, lightIntensityNight, nightToDayLerpTime));
        }
        else
        {
            StartCoroutine(LerpAmbientSkyColor(RenderSettings.ambientSkyColor, dayAmbientSkyColor, 1f));
            StartCoroutine(LerpAmbientEquatorColor(RenderSettings.ambientSkyColor, dayAmbientEquatorColor, 1f));
            StartCoroutine(LerpLightIntesity(lightIntensityNight, lightIntensityDay, nightToDayLerpTime));
        }

        WeatherChanged();
    }

    #endregion
    #region Cycle
    /// <summary>
    /// One tick every 0.1 s: turns the sun, updates the clock and text, advances time and checks
    /// for a day/night change.
    /// </summary>
    IEnumerator CorutinedUpdate()
    {
        yield return new WaitForSeconds(0.1f);
        // At 15 degrees per hour, the sun's y angle turns a full 360 degrees over 24 hours.
        directionalLight.transform.rotation = Quaternion.Euler(lightLocalRotation.x, lightLocalRotation.y + (currentDayTime * 15f), lightLocalRotation.z);
        if (gameManager.clock)
        {
            gameManager.clock.SetTime(currentDayTime);
        }

        // Advances by the 0.1 s wait of this pass, so the clock moves dayTimeSpeed hours per second.
        currentDayTime += dayTimeSpeed * 0.1f;
		// The fraction of the hour in minutes: 10.25 gives 15 and the text 10:15, while 10.05
		// gives 3, padded to 10:03.
		smallPartOfTime = Mathf.RoundToInt ((currentDayTime - Mathf.Floor(currentDayTime)) * 60f);

		if(smallPartOfTime<10)
			text.text = Mathf.Floor(currentDayTime)+":0"+smallPartOfTime;
		else
			text.text = Mathf.Floor(currentDayTime)+":"+smallPartOfTime;

		this.text.text += LocalizationText.GetLocalizeTextByKey(" , day : ") + currentDay;
        
		FMODEventInstance_emb_main.setParameterValue("DayTime", currentDayTime);
		FMODEventInstance_music_main.setParameterValue("DayTime", currentDayTime);

		// Time past dayTimeMax drops to exactly 0 and the overshoot is discarded, so 24.05 becomes
		// 0.
		if (currentDayTime > dayTimeMax)
        {
            currentDayTime = 0;
        }


        //check if day night cycle changed
        if (currentDayTime > nightEndsAt && currentDayTime < (nightStartsAt - 2f)) //if day
        {
            if (currentState == EDayNightCycleStates.night)
            {
                // The day count and save happen only at the night-to-day switch, only with
                // autosave on and only while the player is alive. Otherwise currentDay is not
                // advanced.
                if (bAutoSaveNeeded)
                {
                    if (!gameManager.playerStats.death)
                    {
                        currentDay++;
                        gameManager.uiSavingMessage.SetActive(true);
                        gameManager.world.SaveGame();
                    }
                }

            
                // The state switches even indoors so that leaving the house picks the right
                // colors; only the fades are skipped.
                currentState = EDayNightCycleStates.day;
                if (!isInHouse)
                {
                    StartCoroutine(LerpAmbientSkyColor(nightAmbientSkyColor, dayAmbientSkyColor, nightToDayLerpTime));
                }
                if (!isInHouse)
                {
                    StartCoroutine(LerpAmbientEquatorColor(nightAmbientEquatorColor, dayAmbientEquatorColor, nightToDayLerpTime));
                }
                if (!isInHouse)
                {
                    StartCoroutine(LerpLightIntesity(lightIntensityNight, lightIntensityDay, nightToDayLerpTime));
                }
                if (!isInHouse)
                {
                    StartCoroutine(LerpVingetteIntesity(vignetteDarkIntensity, 0f, dayToNightLerpTime));
                }

            }
        }
        else
        {
            if (currentState == EDayNightCycleStates.day) // if night
            {
                currentState = EDayNightCycleStates.night;
                if (!isInHouse)
                {
                    StartCoroutine(LerpAmbientSkyColor(dayAmbientSkyColor, nightAmbientSkyColor, dayToNightLerpTime));
                }
                if (!isInHouse)
                {
                    StartCoroutine(LerpAmbientEquatorColor(dayAmbientEquatorColor, nightAmbientEquatorColor, dayToNightLerpTime));
                }
                if (!isInHouse)
                {
                    StartCoroutine(LerpLightIntesity(lightIntensityDay, lightIntensityNight, dayToNightLerpTime));
                }

                // Set even indoors, so the next light check reapplies the vignette.
                lightChanged = true;
            }

        }
        
        StartCoroutine(CorutinedUpdate());

    }

    /// <summary>
    /// Progress grows by deltaTime divided by t each frame, so a fade lasts about t seconds.
    /// Nothing stops an earlier fade on the same setting, so overlapping fades all keep writing
    /// until each one ends.
    /// </summary>
    IEnumerator LerpAmbientSkyColor(Color from, Color to, float t)
	{
		float lerper = 0f;
		while (lerper < 1f)
		{
			RenderSettings.ambientSkyColor = Color.Lerp(from, to, lerper);

            // Water and underwater materials, when assigned, get the same tint as the sky color on
            // every step.
            if (waterRenderer)
            {
                waterRenderer.material.SetColor("_TintColor", RenderSettings.ambientSkyColor);
            }
            if (uderwaterRenderer)
            {
                uderwaterRenderer.material.SetColor("_TintColor", RenderSettings.ambientSkyColor);
            }
            lerper += (1f/t) * Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator LerpAmbientEquatorColor(Color from, Color to, float t)
	{
		float lerper = 0f;
		while (lerper < 1f)
		{
			RenderSettings.ambientEquatorColor = Color.Lerp(from, to, lerper);
            lerper += (1f / t) * Time.deltaTime;
            yield return null;
		}
	}

	IEnumerator LerpLightIntesity(float from, float to, float t)
	{
		float lerper = 0f;
		while (lerper < 1f)
		{
			directionalLight.intensity = Mathf.Lerp(from, to, lerper);
            lerper += (1f / t) * Time.deltaTime;
            yield return null;
		}
	}

	IEnumerator LerpVingetteIntesity(float from, float to, float t)
	{
		float lerper = 0f;
		while (lerper < 1f)
		{
            // Without the camera effect, the fade still runs for its full time but changes
            // nothing.
            if (vignetteEffect)
            {
                vignetteEffect.intensity = Mathf.Lerp(from, to, lerper);
                vignetteCurrentIntensity = vignetteEffect.intensity;
            }
            lerper += (1f / t) * Time.deltaTime;
            yield return null;
		}
	}

    #endregion
    /// <summary>
    /// Rolls every weatherPeriod seconds. Random.Range(0, 3) returns 0, 1 or 2, so rain has a one
    /// in three chance and the weather is otherwise normal.
    /// </summary>
    IEnumerator WeatherChanger()
    {
        yield return new WaitForSeconds(weatherPeriod);

        if (Random.Range(0, 3) == 1)
        {
            weatherCurrent = EWeatherStates.rain;
        }
        else
        {
            weatherCurrent = EWeatherStates.normal;
        }

        WeatherChanged();
        StartCoroutine(WeatherChanger());
    }

    public void WeatherChanged()
    {
        if (weatherCurrent == EWeatherStates.rain)
        {
            if (!isInHouse)
            {
                if (gameManager.weather)
                {
                    // Random.Range with ints excludes the maximum, so rain starts with a value
                    // from 1 to 9.
                    gameManager.weather.StartRain(Random.Range(1, 10));
                }
            }
            // The rain sky target is the current state's sky color with 0.2 taken off each
            // channel.
            Color tClr = nightAmbientSkyColor;

            if (currentState == EDayNightCycleStates.day)
            {
                tClr = dayAmbientSkyColor;
            }

            tClr.r -= 0.2f;
            tClr.g -= 0.2f;
            tClr.b -= 0.2f;

            if (!isInHouse)
            {
                StartCoroutine(LerpAmbientSkyColor(RenderSettings.ambientSkyColor, tClr, nightToDayLerpTime));
            }
        }
        else
        {
            // Clear weather stops rain even indoors, then fades the sky back to the current
            // state's color when outdoors.
            weatherCurrent = EWeatherStates.normal;
            if (gameManager.weather)
            {
                gameManager.weather.StopAll();
            }
            if (!isInHouse)
            {
                if (currentState == EDayNightCycleStates.day)
                {
                    StartCoroutine(LerpAmbientSkyColor(RenderSettings.ambientSkyColor, dayAmbientSkyColor, nightToDayLerpTime));
                }
                else {
                    StartCoroutine(LerpAmbientSkyColor(RenderSettings.ambientSkyColor, nightAmbientSkyColor, nightToDayLerpTime));
                }
            }
        }
    }

    /// <summary>
    /// Each call starts a separate ramp that moves spottedEnemies by about one unit, so repeated
    /// calls add up.
    /// </summary>
    public void EnemySpotted()
    {
        StartCoroutine(EnemySpottedSoundStarter(true));
    }

    public void EnemyDespotted()
    {
        Debug.Log("ENEMY DESPOTTED:" + spottedEnemies);
        StartCoroutine(EnemySpottedSoundStarter(false));
    }

    /// <summary>
    /// Each step adds or removes deltaTime divided by EnemySpottedUpdateSpeed, then waits the tick
    /// rate. With a speed of 3, a ramp ends once about 3 s of frame time has been added. Reaching 0
    /// clamps the level and ends the ramp at once by setting adding to 5.
    /// </summary>
    IEnumerator EnemySpottedSoundStarter(bool spotted)
    {
        float adding = 0;
        while (adding < 1)
        {
            adding += Time.deltaTime / EnemySpottedUpdateSpeed;

            if(spotted)
                spottedEnemies += (Time.deltaTime / EnemySpottedUpdateSpeed);
            else
                spottedEnemies -= (Time.deltaTime / EnemySpottedUpdateSpeed);

            if (spottedEnemies <= 0)
            {
                adding = 5f;
                spottedEnemies = 0;
            }

            FMODEventInstance_music_main.setParameterValue("EnemyCount", spottedEnemies);
            FMODEventInstance_emb_main.setParameterValue("EnemyCount", spottedEnemies);
            yield return new WaitForSeconds(EnemySpottedUpdateTickRate);
        }
        yield break;
    }

    /// <summary>
    /// Every timer seconds, looks for a Light-layer collider within 5 units of the player. Only at
    /// night does the vignette fade over 1 s, to vignetteLightIntensity near a light and to
    /// vignetteDarkIntensity away from one. The flags update in either state.
    /// </summary>
    IEnumerator IsThereAnyLightAroundPlayer(float timer)
    {
        yield return new WaitForSeconds(timer);

        Collider[] allOverlappingColliders = Physics.OverlapSphere(gameManager.playerObject.transform.position, 5, lightsLayerMask);

        if (allOverlappingColliders.Length > 0)
        {
            if (!lightNearby || lightChanged)
            {
                if (currentState == EDayNightCycleStates.night)
                {
                    StartCoroutine(LerpVingetteIntesity(vignetteCurrentIntensity, vignetteLightIntensity, 1f));
                }
                lightChanged = false;
                lightNearby = true;

            }
           
        }
        else
        {
            if (lightNearby || lightChanged)
            {
                if (currentState == EDayNightCycleStates.night)
                {
                    StartCoroutine(LerpVingetteIntesity(vignetteCurrentIntensity, vignetteDarkIntensity, 1f));
                }
                lightChanged = false;
                lightNearby = false;
            }
          
        }

        StartCoroutine(IsThereAnyLightAroundPlayer(timer));

    }

    /// <summary>
    /// Every 20 s, scans Attackable colliders within 15 units of the player. If none has an alarmed
    /// CAIBase outside the NPC tag, the alert level is set to 0 and a down ramp starts, which ends
    /// on its first step.
    /// </summary>
    IEnumerator CheckIfMusicLag()
    {
        yield return new WaitForSeconds(20f);

        Collider[] allOverlappingColliders = Physics.OverlapSphere(gameManager.playerObject.transform.position, 15, aiLayerMask);
        bool anyalarmed = false;
        foreach(Collider col in allOverlappingColliders)
        {
            CAIBase AiBase = col.gameObject.GetComponent<CAIBase>();
            if (AiBase)
            {
                if (AiBase.isAlarmed)
                {
                    if (!AiBase.CompareTag("NPC"))
                    {
                        anyalarmed = true;
                        break;
                    }
                  
                }
            }
        }

        if (!anyalarmed)
        {
            spottedEnemies = 0;
            EnemyDespotted();
        }
       

        StartCoroutine(CheckIfMusicLag());
    }
  
}
