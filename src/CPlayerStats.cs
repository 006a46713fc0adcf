/*
 * Tracks the player's health, food and water, drives their UI bars and audio state, and handles
 * damage and death. Awake resets the values from the parameter block and starts a once-a-second
 * coroutine that drains food and water, adjusts health, shows speech hints and pushes health into
 * the FMOD state event. Damage is not subtracted at once: TakeDamage adds an armor-reduced amount
 * to a pending pool that Update drains into health at 10 per second, and the health bars show that
 * pool as a gap. Reaching zero health on either path starts Death, which reports, plays sounds,
 * shows the death screen and hides the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Game.NPCComponent;
using Game.UserSettingComponent;
using Game.GlobalComponent;



public class CPlayerStats : MonoBehaviour
{
    public Renderer playerModelRenderer;

    public RectTransform uiHealthBarDamaged;
    public RectTransform uiHealthBar;
    public RectTransform uiFoodBar;
    public RectTransform uiWaterBar;



    public CPlayerStatsParameters parameters;

    public Transform StatsTransform;

    public Text StatsText;
    public Text StatsNameText;
    private float step = 1f;
    /// <summary>
    /// Offset above the player for floating damage numbers.
    /// </summary>
    private Vector3 floatingTextShift = new Vector3(0, 3, 0);
    /// <summary>
    /// Local position of the stats label, captured in Awake and restored on each UI update after
    /// the label turns toward the camera.
    /// </summary>
    private Vector3 statsPos;
    private Transform MainCamera;
    private Vector2 sizer;
    public float noiseLevel;
    public bool stopRecalc;


    public Color floatingTextColorHealth;
    public Color floatingTextColorHeal;

    /// <summary>
    /// Original texture, saved so the damage blink can restore it.
    /// </summary>
    private Texture playerTexture;
    [FMODUnity.EventRef]
    public string FMODEvent_player_damage;
    private FMOD.Studio.EventInstance FMODEventInstance_player_damagee;

    [FMODUnity.EventRef]
    public string FMODEvent_playerState;
    private FMOD.Studio.EventInstance FMODEventInstance_playerState;

    [FMODUnity.EventRef]
    public string FMODEvent_gameover;
    private FMOD.Studio.EventInstance FMODEventInstance_gameover;

    /// <summary>
    /// Damage received but not yet taken from health.
    /// </summary>
    private float incomingDamage;
    private float dmgTimer;

    public GameObject deathObject;

    [HideInInspector]
    public CGameManager gameManager;

    private float saySomethingDelayTimer;
    /// <summary>
    /// Seconds between speech hints about hunger and thirst.
    /// </summary>
    private float saySomethingDelay = 10;

    /// <summary>
    /// Set at the start of Death; it stops Update's drain and keeps RecalcStats from starting Death
    /// again.
    /// </summary>
    [HideInInspector]
    public bool death;

    public void Awake()
    {
        // The material is chosen from a skin list by the selected index, and its texture is cached
        // afterwards so the blink restores this skin.
        playerModelRenderer.material = WyChangemeshrender.instance.WYchange[WyChangemeshrender.instance.GetCharIdx()];
        playerTexture = playerModelRenderer.material.mainTexture;
        
        if ((bool)Camera.main)
        {
            MainCamera = Camera.main.transform;
        }

        if (StatsTransform != null)
        {
            statsPos = StatsTransform.localPosition;
        }
        Debug.Log("lorlelix1231231231233132132");
        if ((uiHealthBar == null) || (uiFoodBar == null) || (uiWaterBar == null))
        {
            Debug.LogError("CPlayerStats has no ui connection");
        }
        // Init copies the maxima into the current values, so the player starts full.
        parameters.Init();
        UpdateUIStats();
        StartDynamicStatsUpdate();

        FMODEventInstance_playerState = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_playerState);
        FMODEventInstance_player_damagee = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_player_damage);
        FMODEventInstance_playerState.setParameterValue("pl_Health", parameters.healthCurrent);

        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.BGM);
        FMODEventInstance_playerState.start();
        // The game-over instance is created only when an event path is set; Death checks isValid
        // before starting it.
        if (FMODEvent_gameover.Length > 0) FMODEventInstance_gameover = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_gameover);


        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }


    /// <summary>
    /// Adds and clamps to the maximum, e.g. 90 plus 30 on a maximum of 100 gives 100; there is no
    /// lower clamp.
    /// </summary>
    public void Heal(float amount)
    {
        parameters.healthCurrent += amount;
        if (parameters.healthCurrent > parameters.health)
        {
            parameters.healthCurrent = parameters.health;
        }
    }

    /// <summary>
    /// Same clamp-to-maximum rule as Heal, applied to food.
    /// </summary>
    public void Eat(float amount)
    {
        parameters.foodCurrent += amount;
        if (parameters.foodCurrent > parameters.food)
        {
            parameters.foodCurrent = parameters.food;
        }
    }

    public void Water(float amount)
    {
        parameters.waterCurrent += amount;
        if (parameters.waterCurrent > parameters.water)
        {
            parameters.waterCurrent = parameters.water;
        }
    }

    public void TakeDamage(CDamage damage)
    {
        // Damage whose sender is gameManager.playerObject is ignored entirely, with no blink, text
        // or sound.
        if (damage.sender)
        {
            if (damage.sender == gameManager.playerObject)
            {
                return;
            }
        }

        StartCoroutine(DamageColorBlink());

        FloatingTextController.CreateFloatingText("- " + damage.damage + LocalizationText.GetLocalizeTextByKey(" хп"), transform, floatingTextShift, floatingTextColorHealth);

        StatsText.text = "- " + damage.damage + " хп";

        StartCoroutine(ClearStats());

        // Armor is a percentage cut before the pending pool: 20 damage at armorCurrent 25 adds 15,
        // and health falls later in Update.
        incomingDamage += damage.damage * ((100 - parameters.armorCurrent) / 100);
        FMODEventInstance_player_damagee.start();

        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Player_damagee);

        gameManager.playerInteraction.movementType = CPlayerMovementType.run; // Run if damaged
    }




    /// <summary>
    /// Clears the main texture for 0.1 s as a hit flash.
    /// </summary>
    private IEnumerator DamageColorBlink()
    {
        playerModelRenderer.material.mainTexture = null;

        yield return new WaitForSeconds(0.1f);

        playerModelRenderer.material.mainTexture = playerTexture;
    }

    public void StartDynamicStatsUpdate()
    {
        StartCoroutine(RecalcStats());
    }

    void OnDestroy()
    {
        FMODEventInstance_playerState.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        FMODEventInstance_playerState.release();
    }
    
    public void UpdateStats()
    {
        FMODEventInstance_playerState.setParameterValue("pl_Health", parameters.healthCurrent);

        UpdateUIStats();
    }

    /// <summary>
    /// Bar widths equal the stat values in UI units. The damaged bar shows current health and the
    /// main bar health minus pending damage: health 80 with 15 pending draws 80 and 65, and the gap
    /// closes as Update drains it.
    /// </summary>
    public void UpdateUIStats()
    {
        sizer.x = parameters.healthCurrent;
        sizer.y = uiHealthBar.sizeDelta.y;
        uiHealthBarDamaged.sizeDelta = sizer;

        sizer.x = parameters.healthCurrent-incomingDamage;
        sizer.y = uiHealthBar.sizeDelta.y;
        uiHealthBar.sizeDelta = sizer;

        sizer.x = parameters.foodCurrent;
        sizer.y = uiFoodBar.sizeDelta.y;
        uiFoodBar.sizeDelta = sizer;

        sizer.x = parameters.waterCurrent;
        sizer.y = uiWaterBar.sizeDelta.y;
        uiWaterBar.sizeDelta = sizer;

        if (StatsTransform != null)
        {
            StatsTransform.LookAt(MainCamera);
            StatsTransform.localPosition = statsPos;
        }
    }


    /// <summary>
    /// Runs once a second until stopRecalc is set; with the defaults of 60 and 30 per minute, food
    /// drops by 1 and water by 0.5 each tick.
    /// </summary>
    IEnumerator RecalcStats()
    {
        while (!stopRecalc)
        {
            parameters.foodCurrent -= parameters.starvingSpeedPerMin / 60;
            parameters.waterCurrent -= parameters.dehydrationSpeedPerMin / 60;

            // Slow regeneration: 2 health per tick while food is above 40 and health below 25.
            if (parameters.foodCurrent > 40 && parameters.healthCurrent<25)
            {
                parameters.healthCurrent += 2;
            }

            // Starvation or thirst costs 2 health per tick, applied directly rather than through
            // the pending pool.
            if (parameters.foodCurrent <= 0 || parameters.waterCurrent <= 0)
            {
                parameters.healthCurrent -= 2;
            }
            
            // Death is started only once, because death becomes true before its first wait.
            if(parameters.healthCurrent <= 0 && !death)
            {
                StartCoroutine(Death());
            }

            // Hints are throttled to one every saySomethingDelay seconds and checked from most to
            // least urgent, so only the most pressing one shows.
            if(Time.time > saySomethingDelayTimer)
            {
                saySomethingDelayTimer = Time.time + saySomethingDelay;

                if (parameters.foodCurrent<=0 || parameters.waterCurrent<0)
                {
                    gameManager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey("Я ТАК И УМЕРЕТЬ МОГУ..."), false);
                }
                else if(parameters.foodCurrent < 20 && parameters.waterCurrent < 20)
                {
                    gameManager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey("МНЕ БЫ ПОЕСТЬ И ПОПИТЬ..."), false);
                }
                else if (parameters.foodCurrent < 20)
                {
                    gameManager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey("МНЕ БЫ ПОЕСТЬ..."), false);
                }
                else if (parameters.waterCurrent < 20)
                {
                    gameManager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey("МНЕ БЫ ПОПИТЬ..."), false);
                }

            }

            UpdateStats();
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator ClearStats()
    {
        yield return new WaitForSeconds(1.5f);
        StatsText.text = string.Empty;
    }

    /// <summary>
    /// Drains pending damage into health at 10 per second, e.g. 15 pending takes 1.5 s. If health
    /// reaches zero first, both are zeroed and Death starts, after which the death flag stops this
    /// block.
    /// </summary>
    public void Update()
    {
        if (!death)
        {
            if (incomingDamage > 0)
            {
                incomingDamage -= 10 * Time.deltaTime;
                parameters.healthCurrent -= 10 * Time.deltaTime;
                if (parameters.healthCurrent <= 0)
                {
                    parameters.healthCurrent = 0;
                    incomingDamage = 0;

                    StartCoroutine(Death());
                }
            }

            UpdateUIStats();
        }
    }

    /// <summary>
    /// Runs synchronously up to its first wait, so death is already true when StartCoroutine
    /// returns. After 2.5 s it shows the death screen with the day count and deactivates the player
    /// object.
    /// </summary>
    private IEnumerator Death()
    {
        if (AppMetricaReporter.Instance)
        {
            AppMetricaReporter.Instance.ReportDeath(gameManager.dayNightCycle.currentDay,
                Mathf.RoundToInt(parameters.foodCurrent),
                Mathf.RoundToInt(parameters.waterCurrent),
                gameManager.dayNightCycle.IsNight());
        }

        death = true;

        gameManager.playerInteraction.Death();
        
        
        if (FMODEventInstance_gameover.isValid())
        {
            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Gameover);
            FMODEventInstance_gameover.start();
        }

        yield return new WaitForSeconds(2.5f);

        gameManager.uiDeathScreen.SetActive(true);

        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Die);

        gameManager.uiDeathScreenCount.text = LocalizationText.GetLocalizeTextByKey("You live on the island: ") + gameManager.dayNightCycle.currentDay;
        gameManager.playerObject.SetActive(false);
    }
}
