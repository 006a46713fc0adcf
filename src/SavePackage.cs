using UnityEngine;

public class SavePackage : MonoBehaviour {
	public static SavePackage _instance;
    // Use this for initialization
    void Start () {
		// Assigned in Start, not Awake, so _instance stays null for any code that reads it during
		// an Awake.
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SaveFlower(FlowerPackage flowerPackage)
    {
        for (int i = 6; i < flowerPackage.flowerEntrys.Length; i++)
        {
            int id = flowerPackage.flowerEntrys[i].id;
            int count = flowerPackage.flowerEntrys[i].count;
        }
    }
}
