/*
 * Shoot plays the muzzle effect and light for 0.3 seconds, then alarms every CAIBase within
 * alarmRange. If the player was within 10 units when the shot started, it also sets the day-night
 * cycle's lightChanged flag once the flash ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CGun : MonoBehaviour
{
    public ParticleSystem shootEffect;

    public GameObject shootLight;

    public Transform bulletPosition;

    public bool isSilent = false;

    private CGameManager gameManager;

    private int alarmMask;
    public float alarmRange = 25f;

    private void Awake()
    {
        GameObject managerGO = GameObject.Find("GAMEMANAGER");
        if (managerGO)
        {
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        }

        alarmMask = LayerMask.GetMask("Attackable");
    }

    public void Shoot()
    {
        StartCoroutine(ShootC(0.3f));
    }

    private IEnumerator ShootC(float time)
    {
        bool needVig = false;
        if (Vector3.Distance(transform.position, gameManager.playerObjectTransform.position) < 10.0f)
        {
            needVig = true;
        }

        shootEffect.Play();
        shootLight.SetActive(true);


        yield return new WaitForSeconds(time);
        shootEffect.Stop();
        shootLight.SetActive(false);
        if (needVig) gameManager.dayNightCycle.lightChanged = true;
        // The alarm is raised only after the flash ends.
        AlarmEveryone();
    }

    public void AlarmEveryone()
    {
        // Only colliders on the Attackable layer are checked, and objects without CAIBase are
        // skipped.
        Collider[] objectsToAlarm = Physics.OverlapSphere(transform.position, alarmRange, alarmMask);

        for (int i = 0; i < objectsToAlarm.Length; ++i)
        {
            CAIBase aiObj = objectsToAlarm[i].GetComponent<CAIBase>();
            if (aiObj)
            {
                aiObj.isAlarmed = true;
            }
        }
    }
}
