/*
 * Passes a received damage message on to the CAIPigeon on resendTo, if that object has one.
 */
using UnityEngine;

public class CDamageResender : MonoBehaviour
{
    public GameObject resendTo;

    private void TakeDamage(CDamage damage) 
    {
       CAIPigeon ai = resendTo.GetComponent<CAIPigeon>();
        if (ai)
        {
            ai.TakeDamage(damage);
        }
    }
}
