/*
 * Tracks the player's food, saturation and exhaustion and turns them into healing or hunger
 * damage. Other code adds exhaustion and calls OnRecovery when the player eats. Update burns
 * exhaustion into saturation and then food, and one tick timer paces both healing and starvation
 * damage. Food changes are pushed to the status UI, except in Reset.
 */
using UnityEngine;

using UnityEngine.Serialization;

public class cytarenClass_HungerHolder : MonoBehaviour
{
	public  NewUIPlayerStatus cytarenVib_menuPlayerStatus;
	public  S_EssePlayer cytarenVib_Man;

	private const int RECOVERY_FOOD_LEVEL = 18;

	private const float MAX_FOOD_EXHUASTION = 40.0f;

	private const float INITIAL_FOOD_SATURATION = 5.0f;
	
	private int foodLevel;
	public int cytarenVib_MaxLvFood = 20;

	private float foodSaturationLevel;
	private Regulator foodTickTimer;

	private float foodExhuastionLevel;

	public void AddFoodExhuastion(float exhuastionAmount)
	{
		// Amounts under 0.001 are ignored, negatives included, and the total is capped at 40.
		if(exhuastionAmount >= 0.001f)
		{
			this.foodExhuastionLevel = Mathf.Min(foodExhuastionLevel + exhuastionAmount, MAX_FOOD_EXHUASTION);
		}
	}

	private void Awake ()
	{
		foodLevel = cytarenVib_MaxLvFood;
		foodSaturationLevel = INITIAL_FOOD_SATURATION;
		// This one timer, built with a period argument of 4, drives both the recovery ticks and
		// the hunger ticks.
		foodTickTimer = new Regulator(0.4f*10.0f);
		foodExhuastionLevel = 0.0f;
	}
	
	public float GetFoodExhuastionLevel()
	{
		return this.foodExhuastionLevel;
	}

	public int GetFoodLevel()
	{
		return this.foodLevel;
	}
	
	public float GetFoodSaturationLevel()
	{
		return this.foodSaturationLevel;
	}

	public void Init()
	{
		cytarenVib_menuPlayerStatus.SetFoodLevel(this.foodLevel);
	}

	public void OnRecovery(int foodLevelAmount, float foodSaturationAmount)
	{
		if(foodLevelAmount >= 0 && foodSaturationAmount >= 0.0f)
		{
			int oldFoodLevel = this.foodLevel;

			this.foodLevel = Mathf.Min(this.foodLevel + foodLevelAmount, this.cytarenVib_MaxLvFood);

			// Saturation can never exceed the food level just reached.
			this.foodSaturationLevel = Mathf.Min(foodSaturationLevel + foodSaturationAmount, foodLevel);

			cytarenVib_menuPlayerStatus.SetFoodLevel(this.foodLevel);
			
			// The timer restarts when eating lifts food from below 18 to 18 or more; for example,
			// 15 plus 5 becomes 20 (the cap) and resets it.
			if(  oldFoodLevel < RECOVERY_FOOD_LEVEL &&  this.foodLevel >= RECOVERY_FOOD_LEVEL )
			{
				this.foodTickTimer.Reset();
			}
		}
	}

	public void OnRecoveryAll()
	{
		// Leaves exhaustion and the timer untouched.
		this.foodLevel = this.cytarenVib_MaxLvFood;
		this.foodSaturationLevel = INITIAL_FOOD_SATURATION;
		
		cytarenVib_menuPlayerStatus.SetFoodLevel(foodLevel);
	}

	public void Reset(int foodLevel, float foodSaturationLevel, float foodExhuastionLevel)
	{
		// Values are taken as given, without clamping or a UI update.
		this.foodLevel = foodLevel;
		this.foodSaturationLevel = foodSaturationLevel;
		this.foodExhuastionLevel = foodExhuastionLevel;
	}
	
	/// <summary>
	/// Each 4 of exhaustion costs a point of saturation, or of food once saturation is gone; with
	/// food at RECOVERY_FOOD_LEVEL or above a living player below full health gets a health point
	/// back each tick of the food timer, and with no food left loses one.
	/// </summary>
	private void Update()
	{
		if(foodExhuastionLevel >= 4.0f)
		{
			foodExhuastionLevel -= 4.0f;
			if(foodSaturationLevel > 0.0f)
			{
				foodSaturationLevel = Mathf.Max(foodSaturationLevel - 1.0f, 0.0f);
			}
			else
			{
				foodLevel = Mathf.Max(foodLevel - 1, 0);
				cytarenVib_menuPlayerStatus.SetFoodLevel(foodLevel);
			}
		}

		if(foodLevel >= RECOVERY_FOOD_LEVEL && !cytarenVib_Man.IsFullHealth && !cytarenVib_Man.IsDead)
		{
			if(foodTickTimer.IsReady(Time.deltaTime))
			{
				cytarenVib_Man.OnRecovery(1.0f);
			}
		}
		else if(foodLevel <= 0 && foodTickTimer.IsReady(Time.deltaTime))
		{
			cytarenVib_Man.OnDamage(DamageType.Hunger, 1.0f);
		}
	}
}
