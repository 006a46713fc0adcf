/*
 * Each frame, when beibao is inactive and xiangzi is active, fenkai is hidden. ClosePlane shows it
 * again until the next frame's check repeats.
 */
using UnityEngine;

public class Wyhidefenge : MonoBehaviour {

    public GameObject beibao;
    public GameObject xiangzi;
    public GameObject fenkai;

	// Update is called once per frame
	public void Update () {
	    if(beibao.active == false)
        {
            if(xiangzi.active == true)
            {
                Debug.Log("!!!!!!!!!!!!set false");
                fenkai.SetActive(false);
            }
        }
	}

    public void ClosePlane()
    {
        fenkai.SetActive(true);
    }
}
