/*
 * Writes the application version, prefixed with "v.", into a UI Text at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CBuildVersionToText : MonoBehaviour {

public Text versionToText;
	// Use this for initialization
	void Start () 
	{
		versionToText.text = "v."+ Application.version;
	}
	

}
