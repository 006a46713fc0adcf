/*
 * Base component for a game event, holding an id, an event type and a text description; the zombie
 * horde event reports its id to the quest database when it is cleared.
 */
using UnityEngine;

public class CGameEvent : MonoBehaviour
{
    public int id;
    public EGameEventType type;
    public string description;
}
