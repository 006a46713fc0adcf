using System;
using UnityEngine;

/// <summary>
/// The game scene's sounds: blocks, doors, digging, animals and the dungeon music.
/// </summary>
public class AudioManager : MonoInstance<AudioManager>
{
    public void PlayButtonSound() { throw new NotImplementedException(); }

    public void PlayBlockInterface() { throw new NotImplementedException(); }

    public void PlayBlockWater() { throw new NotImplementedException(); }

    public void PlayDoor() { throw new NotImplementedException(); }

    public void PlayDigFinishAudio(DiggingType type) { throw new NotImplementedException(); }

    public void StopDigAudio() { throw new NotImplementedException(); }

    public void PlayAnimalAudio(AudioClip clip) { throw new NotImplementedException(); }

    public void PlayDungeonMusic() { throw new NotImplementedException(); }

    public void StopDungeonMusic() { throw new NotImplementedException(); }
}
