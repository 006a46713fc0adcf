using UnityEngine;

/// <summary>
/// Logs items with more than two crafting ingredients.
/// </summary>
public class BITestClass : MonoBehaviour {

	public BIItem[] items;

	// Use this for initialization
	void Start () {

		foreach (BIItem item in items)
		{
			if (item.craftingIngridients.Length > 2)
			{
				Debug.Log(item.name +" "+ item.itemType +" "+ item.craftingIngridients[1].count);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
