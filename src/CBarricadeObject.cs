/*
 * Plays a fall sound when enabled. On each TakeDamage call it plays damage sounds and shows a
 * floating text, and it only subtracts health from the shared worldObject parameters when a hit
 * deals at least 55. It then either destroys the object or shakes objectForShake. The FMOD
 * instances are created once in Awake and reused for every later call.
 */
using UnityEngine;
using System.Collections;

using Game.GlobalComponent;

public class CBarricadeObject : MonoBehaviour {

	public CWorldObjectBase worldObject;
	public GameObject objectForShake;

	private Vector3 savedPos;
	private float shakeTimer=0;

	[FMODUnity.EventRef]
	public string FMODEvent_BarricadeFall;
	FMOD.Studio.EventInstance FMODEventInstance_BarricadeFall;

	[FMODUnity.EventRef]
	public string FMODEvent_BarricadeDamage;
	FMOD.Studio.EventInstance FMODEventInstance_BarricadeDamage;

	void Awake ()
	{
		FMODEventInstance_BarricadeFall = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_BarricadeFall);
		FMODEventInstance_BarricadeDamage = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_BarricadeDamage);
	}

	void OnEnable()
	{
		FMODEventInstance_BarricadeFall.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
		FMODEventInstance_BarricadeFall.start();
	}

	public void TakeDamage (CDamage damage)
	{
		FMODEventInstance_BarricadeDamage.start();
		PointSoundManager.Instance.PlaySoundAtPoint(transform.position , TypeOfSound.BarricadeDamage);

		// Hits below 55 leave health untouched: damage 40 only shows the white text, while damage
		// 60 removes 60 health and shows the red text.
		if (damage.damage < 55)
		{
			FloatingTextController.CreateFloatingText(" 要更用力 ",transform,new Vector3(0,1f,0),Color.white);
		}
		else
		{
			FMODEventInstance_BarricadeFall.start();
			PointSoundManager.Instance.PlaySoundAtPoint(transform.position , TypeOfSound.BarricadeFall);
			worldObject.parameters.health -= damage.damage;
			FloatingTextController.CreateFloatingText(" 什么东西发出刺耳的声音 "	,transform , new Vector3(0,1f,0), Color.red);
		}

		// This check runs even after a weak hit, so a barricade whose health is already at or
		// below zero is destroyed by the next hit of any strength.
		if(worldObject.parameters.health <= 0)
		{
			Destroy(gameObject);
		}
		else
		{
			StartCoroutine(Shake(0.2f));
		}
	}

	IEnumerator Shake (float time)
	{
		savedPos = objectForShake.transform.position;
		while (time > 0)
		{
			time -= Time.deltaTime;
			// The y offset is zeroed so the shake stays horizontal, with an offset of at most 0.1
			// units.
			Vector3 rndshift = Random.insideUnitSphere*0.1f;
			rndshift.y = 0;
			objectForShake.transform.position = savedPos+rndshift;
			yield return new WaitForSeconds(0.02f);
		}
	}

}
