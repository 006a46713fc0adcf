/*
 * A container that burns one fuel item every fuelBurnTimer seconds while fuel remains, keeping
 * parameters.intVarible01 at 1 while lit and 0 when out. On enable, after a random delay, it
 * reloads the saved content and replays the burns due since parameters.time. It then starts a
 * self-restarting coroutine that keeps burning, retrying every second once the fuel runs out. Each
 * successful burn calls the Cook hook for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CCampFire : CChestContainer {

	public GameObject particlesFire;
	[HideInInspector]
	public float fuelBurn = 0;
	public BIItem fuel;
	public bool burned = false;
	public float fuelBurnTimer=0.1f;

	bool firstEnable = true;

    public override void AfterEnable()
	{
		if (parameters.intVarible01 > 0)
		{
			particlesFire.SetActive(true);
			burned = false;
		}
        else
        {
            particlesFire.SetActive(false);
			burned = true;
		}


		StartCoroutine(FuelBurnerCycle());
	}

	void OnEnable ()
	{
		StartCoroutine (DelayedEnable (Random.Range(0.1f,1f)));
	}

	 IEnumerator DelayedEnable (float delay)
	{
        yield return new WaitForSeconds(delay);

        ReloadContent();
		
      // If the container was saved 30 seconds ago and fuelBurnTimer is 0.1, this makes 300
      // catch-up calls, each consuming one fuel item if present.
      int needBurns = Mathf.RoundToInt ((Time.time - parameters.time) / fuelBurnTimer);
      for (int i = 0; i < needBurns; i++) 
      {
	  	BurnFuel();
      }

		AfterEnable ();
	}

    public virtual void BurnFuel()
	{
        // The count is reset to 1 so that each burn checks for and takes exactly one fuel item.
        fuel.count = 1;
        burned = false;
        if (itemContainer.CheckIfHasItem(fuel))
        {
            itemContainer.TakeItem(fuel, 0);
            itemContainer.UpdateUI();
            parameters.intVarible01 = 1;
            particlesFire.SetActive(true);
			Cook();

        }
        else
        {
            parameters.intVarible01 = 0;
            particlesFire.SetActive(false);
            burned = true;
        }

	}



	IEnumerator FuelBurnerCycle()
	{
		if(burned)
		{
			yield return new WaitForSeconds(1f);
		}
		else
		{
			yield return new WaitForSeconds(fuelBurnTimer);
		}

			BurnFuel ();

		StartCoroutine(FuelBurnerCycle());
	}

	public virtual void Cook()
	{
	}


}
