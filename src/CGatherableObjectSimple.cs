/*
 * A one-use pickup source. A click within 4 units of the player while health is above zero sets
 * health to zero, swaps to the gathered graphic, disables the BoxCollider, spawns spawnCount
 * copies of objectForSpawn, optionally shakes and plays the gathering sound. OnEnable re-applies
 * the graphic and collider state from parameters.health, so a gathered object stays gathered when
 * re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class CGatherableObjectSimple : CWorldObjectBase
{
    public GameObject objectForSpawn;
    public GameObject graphicGathered;
    public GameObject graphicNormal;
    public BoxCollider colliderB;
    public bool needToShake = false;
    public GameObject objectForShake;
    [EventRef]
    public string FMODEvent_sound_gathering;
    private FMOD.Studio.EventInstance FMODEventInstance_sound_gathering;
    private Vector3 savedPos;

    public float spawnRange = 1.0f;
    public int spawnCount = 1;
    private void Start()
    {
        colliderB = gameObject.GetComponent<BoxCollider>();
        FMODEventInstance_sound_gathering = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_sound_gathering);
    }
    public void OnEnable()//resurrection
    {
        // Random uniform scale from 0.8 to 1.4, applied on every enable.
        float scaler = UnityEngine.Random.Range(-0.2f, 0.4f);
        gameObject.transform.localScale = new Vector3(1 + scaler, 1 + scaler, 1 + scaler);
        if (colliderB==null) colliderB = gameObject.GetComponent<BoxCollider>();
        // Without a BoxCollider, the graphic state is not restored either.
        if (colliderB == null) return;
        if (parameters.health > 0)
        {
            graphicNormal.gameObject.SetActive(true);
            graphicGathered.gameObject.SetActive(false);

            colliderB.enabled = true;
        }
        else
        {
            graphicNormal.gameObject.SetActive(false);
            graphicGathered.gameObject.SetActive(true);

            colliderB.enabled = false;
        }
    }

    private void MouseClick()
    {
        OnMouseDown1();//оверйат функции сообщения мыши -  хахахахахахах
    }

    public void OnMouseDown1()
    {
        if (parameters.health > 0 &&
            Vector3.Distance(CGameManager.manager.playerObject.transform.position, transform.position) < 4.0f)
        {
            //for some reason this works only here. Legacy tech.
            colliderB.enabled = false;

            // Zero health makes further clicks do nothing and lets OnEnable restore the gathered
            // look.
            parameters.health = 0;
            graphicNormal.gameObject.SetActive(false);
            graphicGathered.gameObject.SetActive(true);
            for (int i = 0; i < spawnCount; i++)
            {
                GameObject go = Instantiate(objectForSpawn);
                go.transform.position = transform.position;
                // Offsets run only from 0 to spawnRange on X and Z, so spawned objects land on one
                // side of the source, one unit above it.
                go.transform.position += new Vector3(UnityEngine.Random.Range(0f, spawnRange), 1,UnityEngine.Random.Range(0f, spawnRange));
            }
            if (needToShake) StartCoroutine(Shake(0.2f));


            FMODEventInstance_sound_gathering.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, Game.GlobalComponent.TypeOfSound.Sound_gathering);
        }
    }
    
    IEnumerator Shake(float time)
    {
        savedPos = objectForShake.transform.position;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            // Unlike the shake in CGatherableObject, this offset is not flattened, so the object
            // also jitters vertically.
            objectForShake.transform.position = savedPos + UnityEngine.Random.insideUnitSphere * 0.1f;

            yield return new WaitForSeconds(0.02f);
        }

        yield break;
    }
}
