/*
 * Keeps one list of reusable effect objects per SimpleEffectType, indexed by the enum's integer
 * value. That value must be below 9 and have a prefab at the same index. CreateSimple takes an
 * inactive object or instantiates a new one, parents it under the pool and activates it.
 */
using UnityEngine;
using System.Collections.Generic;
public class SimpleEffectPool : MonoInstance<SimpleEffectPool> {

    const int SIMPLE_EFFECT_COUNT = 9;

    public GameObject[] simpleEffectPrefabList;
    List<GameObject>[] simpleEffectPool = new List<GameObject>[SIMPLE_EFFECT_COUNT];

    void Awake() {
        base.Awake();
        for (int i = 0; i < SIMPLE_EFFECT_COUNT; i++) {
            simpleEffectPool[i] = new List<GameObject>();
        }
    }

    public GameObject CreateSimple(SimpleEffectType type, Transform targetTr) {
        // Only a newly created object gets the target's position; a reused one stays where it was
        // unless TargetFollow moves it.
        GameObject obj = GetFreeObject(type, targetTr.position);
        TargetFollow tf = obj.GetComponent<TargetFollow>();
        if (tf != null) {
            tf.target = targetTr;
        }
        obj.transform.parent = transform;
        obj.SetActiveRecursively(true);
        return obj;
    }

    public GameObject CreateSimple(SimpleEffectType type, Vector3 position) {
        GameObject obj = GetFreeObject(type, position);
        obj.transform.parent = transform;
        // Set after parenting, so the position is taken relative to the pool.
        obj.transform.localPosition = position;
        obj.SetActiveRecursively(true);
        return obj;
    }

    GameObject GetFreeObject(SimpleEffectType type, Vector3 position) {
        int index = (int)type;
        GameObject obj = null;
        List<GameObject> list = simpleEffectPool[index];
        // There is no break, so the last inactive object in the list is the one reused.
        for (int i = 0; i < list.Count; i++) {
            if (!list[i].active) {
                obj = list[i];
            }
        }
        if (obj == null) {
            obj = Instantiate(simpleEffectPrefabList[index], position, Quaternion.identity) as GameObject;
            list.Add(obj);
        }
        return obj;
    }
}
