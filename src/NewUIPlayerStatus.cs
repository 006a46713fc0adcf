/*
 * Turns player stat values into fill amounts on NGUI sprites, a slider and a label. Each setter
 * except SetOxygen sends the same value on to extraPlayerStatus when that field is set, so a
 * second status widget mirrors this one. Health is drawn across three armour segments that fill
 * from the lowest one up. The last instance to run Start is stored in the static _instance.
 */
using UnityEngine;

public class NewUIPlayerStatus : MonoBehaviour
{
	public void SetDefenseLevel(int defense)
	{
		// Fill is the value over 20: a defense of 5 gives 0.25. Values above 20 ask for a fill
		// greater than 1.
		this.defenseLevel.fillAmount = (float)defense / this.MAX_DEFENSE_LEVEL;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetDefenseLevel(defense);
		}
	}

	public void SetExp(int level, float experienceFillAmount)
	{
		this.expValue.text = level.ToString();
		this.expSlider.value = experienceFillAmount;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetExp(level, experienceFillAmount);
		}
	}

	public void SetFoodLevel(int food)
	{
		this.foodLevel.fillAmount = (float)food / this.MAX_HEALTH_LEVEL;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetFoodLevel(food);
		}
	}

	/// <summary>
	/// First sets all three segments to full. It then walks from the top segment down, emptying
	/// each one until it finds the segment that holds the remaining health. Each segment holds 20/3
	/// ≈ 6.67 points. For health 10: segment 2 gets 10 − 13.33 &lt; 0, so it is set to 0; segment 1
	/// gets 10 − 6.67 = 3.33, so it fills to 0.5 and the loop stops, leaving segment 0 full.
	/// </summary>
	public void SetHealthLevel(int health)
	{
		int segmentCount = 3;
		int lastSegment = segmentCount - 1;
		for (int i = lastSegment; i >= 0; i--)
		{
			// The segments below the one where the loop stops keep this full value.
			this.armors[i].fillAmount = 1f;
		}
		for (int i = lastSegment; i >= 0; i--)
		{
			float segmentHealth = health - i * this.MAX_FOOD_LEVEL / segmentCount;
			if (segmentHealth > 0f)
			{
				this.armors[i].fillAmount = segmentHealth / (this.MAX_FOOD_LEVEL / segmentCount);
				break;
			}
			this.armors[i].fillAmount = 0f;
		}
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetHealthLevel(health);
		}
	}

	public void SetMagic(float magic)
	{
		this.magicValue.fillAmount = magic / this.MAX_MAGIC_LEVEL;
		if (this.extraPlayerStatus != null)
		{
			this.extraPlayerStatus.SetMagic(magic);
		}
	}

	public void SetOxygen(int oxygen)
	{
		// The bar and its back are shown only while oxygen is below the skill manager's maximum.
		// With a maximum of 10, oxygen 10 hides the bar, and oxygen 4 shows it at fill 0.4.
		bool flag = oxygen < MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.MaxOxygenLevel;
		this.oxygenLevel.enabled = flag;
		this.oxygenBack.enabled = flag;
		this.oxygenLevel.fillAmount = (float)oxygen / (float)MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.MaxOxygenLevel;
	}

	private void Start()
	{
		NewUIPlayerStatus._instance = this;
	}

	private float MAX_FOOD_LEVEL = 20f;

	private float MAX_HEALTH_LEVEL = 20f;

	private float MAX_DEFENSE_LEVEL = 20f;

	private float MAX_MAGIC_LEVEL = 20f;

	public NewUIPlayerStatus extraPlayerStatus;

	public UISprite healthLevel;

	public UISprite defenseLevel;

	public UISprite foodLevel;

	public UISprite magicValue;

	public UISprite expLevel;

	public UISprite oxygenBack;

	public UISprite oxygenLevel;

	/// <summary>
	/// Only indices 0 to 2 are used by SetHealthLevel.
	/// </summary>
	public UISprite[] armors = new UISprite[10];

	public UILabel expValue;

	public UILabel HealthValue;

	public UISlider expSlider;

	public static NewUIPlayerStatus _instance;
}
