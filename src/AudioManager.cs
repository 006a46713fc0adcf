using UnityEngine;

/// <summary>
/// The game scene's sounds: blocks, doors, digging, animals and the dungeon music. No sound clip came
/// with the project, so each sound is asked for and none plays.
/// </summary>
public class AudioManager : MonoInstance<AudioManager>
{
    public void PlayButtonSound()
    {
    }

    public void PlayBlockInterface()
    {
    }

    public void PlayBlockWater()
    {
    }

    public void PlayDoor()
    {
    }

    public void PlayDigFinishAudio(DiggingType type)
    {
    }

    public void StopDigAudio()
    {
    }

    public void PlayAnimalAudio(AudioClip clip)
    {
    }

    public void PlayDungeonMusic()
    {
    }

    public void StopDungeonMusic()
    {
    }
}
