// Stand-in for Game.GlobalComponent's point sound manager: a sound played at a point; nothing is heard.
using UnityEngine;

namespace Game.GlobalComponent
{
    public enum TypeOfSound
    {
        BGM, BarricadeDamage, BarricadeFall, Build, Destroy_item, Destroyed, Die, Drink, Drop_item, Durability_lost, Eat,
        Emb_water, Error, Fly_away_sound, FoundEnemy, Gameover, Gathered_sound, Good, OpenClose_BackPack, Open_map,
        Open_storage, Pick_sound, Player_attack, Player_damagee, Queset_sound, Raft_idle_sound, Sound_gathering,
        Sound_try, Take_damage, Weather_Rain, Whistle, Wolf_Attack, Zombie_Roam, Zombie_TakeDamage, Zombie_attack
    }

    public class PointSoundManager : MonoBehaviour
    {
        static PointSoundManager instance;
        /// <summary>The scene's manager, or one made on first use.</summary>
        public static PointSoundManager Instance => instance != null ? instance : instance = new GameObject("PointSoundManager").AddComponent<PointSoundManager>();

        void Awake() { instance = this; }

        public void PlaySoundAtPoint(Vector3 position, TypeOfSound type) { }
    }
}
