/*
 * Pools projectile GameObjects per ProjectileType. Create reuses a stored object of that type or
 * instantiates its prefab, configures its EntityProjectile and tracks it as in use, and Recycle
 * moves it back to storage, inactive. AddCreateRequest and AddRecycleRequest only enqueue, under a
 * lock on each queue. Update drains recycle requests before create requests, so objects freed in
 * the same frame can be reused. The type's enum value indexes both the pools and
 * projectilePrefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileFactory : MonoInstance<ProjectileFactory>
{
    /// <summary>
    /// Number of pools; every ProjectileType cast to int must be below it.
    /// </summary>
    const int PROJECTILE_TYPE_COUNT = 9;

    public GameObject[] projectilePrefabs;

    /// <summary>
    /// Inactive pooled objects per type, waiting for reuse.
    /// </summary>
    List<GameObject>[] storedOjs = new List<GameObject>[PROJECTILE_TYPE_COUNT];
    /// <summary>
    /// Active objects per type, removed by Recycle or RecycleAllUnused.
    /// </summary>
    List<GameObject>[] usingOjs = new List<GameObject>[PROJECTILE_TYPE_COUNT];
    Queue<EntityProjectile> recycleRequest;
    Queue<ProjectileCreateRequest> createRequest;

    public void AddCreateRequest(ProjectileCreateRequest request)
    {
        lock (createRequest)
        {
            createRequest.Enqueue(request);
        }
    }

    public void AddRecycleRequest(EntityProjectile entity)
    {
        lock (recycleRequest)
        {
            recycleRequest.Enqueue(entity);
        }
    }

    /// <summary>
    /// Pools and queues are created here, so the Add methods and Create must not run before Awake.
    /// </summary>
    new protected void Awake()
    {
        base.Awake();

        for (int i = 0; i < PROJECTILE_TYPE_COUNT; i++)
        {
            usingOjs[i] = new List<GameObject>();
            storedOjs[i] = new List<GameObject>();
        }

        createRequest = new Queue<ProjectileCreateRequest>();
        recycleRequest = new Queue<EntityProjectile>();
    }

    public GameObject Create(ProjectileType type, Vector3 pos, Quaternion rot, Quaternion targetRot, float speed, float damage, Entity.CollideLayer collideLayer, Vector3 sourcePos, int buffLevel = 0)
    {
        GameObject gameObj = null;
        int index = (int)type;
        GameObject prefab = projectilePrefabs[index];

        // Reuses the oldest stored object; a new clone is made only when the pool for this type is
        // empty.
        if (storedOjs[index].Count == 0)
        {
            gameObj = Object.Instantiate(prefab) as GameObject;
        }
        else
        {
            gameObj = storedOjs[index][0];
            storedOjs[index].RemoveAt(0);
        }

        gameObj.transform.position = pos;
        gameObj.transform.rotation = rot;
        gameObj.transform.parent = transform;

        EntityProjectile entities = gameObj.GetComponent<EntityProjectile>();
        entities.damage = damage;
        entities.moveSpeed = speed;
        entities.targetRot = targetRot;
        entities.buffLevel = buffLevel;
        entities.targetCollideLayer = collideLayer;
        entities.sourcePos = sourcePos;
        entities.Reset();

        gameObj.SetActiveRecursively(true);
        usingOjs[index].Add(gameObj);

        return gameObj;
    }

    public GameObject Create(ProjectileType type, Vector3 pos, Quaternion rot, Quaternion targetRot, float speed, float damage, Entity.CollideLayer collideLayer, Vector3 sourcePos, bool checkAxis, Vector3i centerAxis, int buffLevel = 0)
    {
        if (checkAxis)
        {
            // Converts the request's centre into an offset from the world's current centre. A
            // request centre of (48,0,16) with a world centre of (32,0,16) gives (16,0,0), moving
            // pos and sourcePos 16 units along x, with y left unchanged.
            centerAxis -= MonoInstance<World>.instance.centerAxis;
            pos = new Vector3(pos.x + centerAxis.x, pos.y, pos.z + centerAxis.z);
            sourcePos = new Vector3(sourcePos.x + centerAxis.x, sourcePos.y, sourcePos.z + centerAxis.z);
        }

        return Create(type, pos, rot, targetRot, speed, damage, collideLayer, sourcePos, buffLevel);
    }

    /// <summary>
    /// Each projectile should reach here once per use: the object is added to storedOjs even when
    /// it was not in usingOjs. It is deactivated before OnPostRecycle is called.
    /// </summary>
    public void Recycle(EntityProjectile projectile)
    {
        int index = (int)projectile.projectileType;

        usingOjs[index].Remove(projectile.gameObject);
        storedOjs[index].Add(projectile.gameObject);

        projectile.gameObject.SetActiveRecursively(false);
        projectile.OnPostRecycle();
    }

    /// <summary>
    /// Moves every in-use object of every type back to storage and deactivates it; unlike Recycle,
    /// it does not call OnPostRecycle.
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = 0; i < usingOjs.Length; i++)
        {
            int usingCount = usingOjs[i].Count;

            for (int j = 0; j < usingCount; j++)
            {
                usingOjs[i][j].SetActiveRecursively(false);
                storedOjs[i].Add(usingOjs[i][j]);
            }

            usingOjs[i].Clear();
        }
    }

    void Update()
    {
        lock (recycleRequest)
        {
            while (recycleRequest.Count > 0)
            {
                Recycle(recycleRequest.Dequeue());
            }
        }

        lock (createRequest)
        {
            while (createRequest.Count > 0)
            {
                ProjectileCreateRequest request = createRequest.Dequeue();
                // A queued request carries one rotation, which is used both as the spawn rotation
                // and as targetRot.
                Create(request.type, request.position, request.rotation, request.rotation, request.speed, request.damage, request.targetCollideLayer, request.sourcePos, request.checkAxis, request.centerAxis, request.buffLevel);
            }
        }
    }

}
