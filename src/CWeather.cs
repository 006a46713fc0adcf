/*
 * Drives a rain effect by pairing a particle system with an FMOD weather event. Awake creates the
 * event instance only when an event path is set. StartRain derives both the particle rate and the
 * sound's rain parameter from one density value, and StopAll halts both.
 */
using UnityEngine;

public class CWeather : MonoBehaviour
{
    public GameObject rainObject;
    public ParticleSystem rainParticleSystem;
    
    [FMODUnity.EventRef]
    public string FMODEvent_weather;
    FMOD.Studio.EventInstance FMODEventInstance_weather;    

    void Awake()
    {        
        if (FMODEvent_weather.Length > 0)            
        {
            FMODEventInstance_weather = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_weather);
        }
    }

    public void StartRain(int density)
    {
        rainParticleSystem.Play();
    
        ParticleSystem.EmissionModule particleSystem_emission = rainParticleSystem.emission;
        // Emission scales linearly, so density 4 gives 60 particles per second.
        particleSystem_emission.rateOverTime = (float) density * 15;
    
        // This is false when Awake created no instance, so the rain plays without sound.
        if(FMODEventInstance_weather.isValid())
        {
            // The offset maps density 4 to a parameter value of 0, and density 6 to 2.
            FMODEventInstance_weather.setParameterValue("wt_RAIN", density-4);
            FMODEventInstance_weather.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, Game.GlobalComponent.TypeOfSound.Weather_Rain);            
        }
    }
    
    public void StopAll()
    {
        rainParticleSystem.Stop();
        FMODEventInstance_weather.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

        FMODEventInstance_weather.setParameterValue("wt_WIND", 0);
        FMODEventInstance_weather.setParameterValue("wt_RAIN", 0);
    }
}
