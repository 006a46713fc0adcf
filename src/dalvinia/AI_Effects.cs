/*
 * Controls creature visuals. Awake shows only the graphic model chosen by
 * worldObject.parameters.type and caches its texture, Blink briefly removes that texture, and
 * Stagger, Alarm and Question switch on an effect object. A shared HideEffects coroutine later
 * turns off all three effects at once, so one timer can also hide an effect started by another
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace dalvinia
{
    public class AI_Effects : MonoBehaviour
    {
        public CWorldObjectBase worldObject;
        public GameObject[] graphicModels;
        private Texture modelTex;

        public GameObject effectAlarm;
        public GameObject effectStagger;
        public GameObject effectQuestion;

        private void Awake()
        {
            if (worldObject)
            {
                foreach (GameObject obj in graphicModels)
                {
                    obj.SetActive(false);
                }
                // The type value is used directly as an index into graphicModels, so it must lie
                // within the array bounds.
                graphicModels[worldObject.parameters.type].SetActive(true);
                modelTex = graphicModels[worldObject.parameters.type].GetComponent<Renderer>().material.mainTexture;
            }
        }

        public void Blink()
        {
            StartCoroutine(DamageColorBlink());
        }

        IEnumerator DamageColorBlink()
        {
            if (worldObject)
            {
                // Clearing the texture for 0.1 seconds makes the model flash before the cached
                // texture is restored.
                graphicModels[worldObject.parameters.type].GetComponent<Renderer>().material.mainTexture = null;
            }
            yield return new WaitForSeconds(0.1f);
            if(worldObject)
            graphicModels[worldObject.parameters.type].GetComponent<Renderer>().material.mainTexture = modelTex;
            yield break;
        }

        public void Stagger(float time)
        {
            if (effectStagger)
            {
                effectStagger.SetActive(true);
            }
            StartCoroutine(HideEffects(time));
        }

        public void Alarm()
        {
            if (effectAlarm)
            {
                effectAlarm.SetActive(true);
            }
            // Alarm and Question hide after a fixed one second, while Stagger uses the given time.
            StartCoroutine(HideEffects(1.0f));
        }

        public void Question()
        {
            if (effectQuestion)
            {
                effectQuestion.SetActive(true);
            }
            StartCoroutine(HideEffects(1.0f));
        }

        private IEnumerator HideEffects(float after)
        {
            yield return new WaitForSeconds(after);
            if (effectStagger) { effectStagger.SetActive(false); }
            if (effectAlarm) { effectAlarm.SetActive(false); }
            if (effectQuestion) { effectQuestion.SetActive(false); }
            yield break;
        }
    }
}
