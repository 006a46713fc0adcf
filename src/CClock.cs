/*
 * Colours clock segments indexed 0 to 11 as night, evening or day, and rotates the clock hand to
 * match a time value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CClock : MonoBehaviour {

	public GameObject clockTimeRotator;
	public List<Renderer> timeSegmetRenderers;
	public Material nightMaterial;
	public Material eveningMaterial;
	public Material dayMaterial;

	public void SetNightHours(List<int> hours)
	{
		// The evening segments sit just before the first and just after the last night hour,
		// wrapping within 0 to 11. Night hours [10, 11, 0, 1] give evening segments 9 and 2.
		int eveningleft = hours[0] -1;
		if(eveningleft < 0)
		{
			eveningleft = 11;
		}

		int eveningright = hours[hours.Count-1]+1;

		if(eveningright > 11)
		{
			eveningright = 0;
		}

		for(int i = 0;i<hours.Count;i++)
		{
			timeSegmetRenderers[hours[i]].material = nightMaterial;
		}
		timeSegmetRenderers[eveningleft].material = eveningMaterial;
		timeSegmetRenderers[eveningright].material = eveningMaterial;
	}
	public void SetDayHours(List<int> hours)
	{
		for(int i = 0;i<hours.Count;i++)
		{
			timeSegmetRenderers[hours[i]].material = dayMaterial;
		}
	}

	public void SetTime(float time)
	{
		// The angle is 15 × (time − 1) degrees: time 1 gives 0° and time 3 gives 30°.
		clockTimeRotator.transform.rotation=Quaternion.Euler(0,0, time * 7.5f * 2-7.5f*2);
	}
}
