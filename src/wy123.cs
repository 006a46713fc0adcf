/*
 * Start hides the tutorial button and help objects when the shared flag is false. GuanBijiaocheng
 * clears that flag, and hidejiaocheng hides the Wy123 object.
 */
using UnityEngine;

public class wy123 : MonoBehaviour {

    public GameObject Wy123;
    public GameObject jiaochengbutton;
    public GameObject hlep;
    /// <summary>
    /// Static, so the flag is shared by every instance and read by the Start of any later instance.
    /// </summary>
    public static bool shifouguanbijiaocheng =true;

	// Use this for initialization
	public void Start () {
        Debug.Log(123123123);
        if (shifouguanbijiaocheng == false)
        {
            jiaochengbutton.SetActive(false);
            hlep.SetActive(false);
        }
    }

    public void hidejiaocheng()
    {
        Debug.Log(123456);
        Wy123.SetActive(false);
    }

    public void GuanBijiaocheng()
    {
        shifouguanbijiaocheng = false;
        PlayerPrefs.Save();
    }
}
