using UnityEngine;

/// <summary>
/// The game scene's sounds: blocks, doors, digging, animals and the dungeon music. Sounds are
/// stand-ins here: each call is heard by no one.
/// </summary>
public class AudioManager : MonoInstance<AudioManager>
{
    public void PlayButtonSound() { }

    public void PlayBlockInterface() { }

    public void PlayBlockWater() { }

    public void PlayDoor() { }

    public void PlayDigFinishAudio(DiggingType type) { }

    public void StopDigAudio() { }

    public void PlayAnimalAudio(AudioClip clip) { }

    public void PlayDungeonMusic() { }

    public void StopDungeonMusic() { }
}
