/*
 * Pools particle effects of two types, keyed by block position. Create may be called from any
 * thread and only queues a request under a lock. Update then recycles effects too far from the
 * player and builds the queued ones on the main thread. Each type has a list of idle systems for
 * reuse and a dictionary of playing systems, so a position holds at most one effect per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoInstance<ParticleController>
{
	private class ParticleCreateRequest
	{
		public ParticleType type;

		public Vector3i posKey;

		public Vector3 pos;

		public ParticleCreateRequest(ParticleType type, Vector3i posKey, Vector3 pos)
		{
			this.type = type;
			this.posKey = posKey;
			this.pos = pos;
		}
	}

	public const int ParticleCount = 2;

	public GameObject[] prefabList;

	private Queue<ParticleCreateRequest> createRequest;

	private List<Vector3i> particlesToRemove;

	/// <summary>
	/// Idle particle systems for each type, indexed by the ParticleType value. Recycle fills these
	/// lists and Create takes from them.
	/// </summary>
	private List<ParticleSystem>[] storedParticleTable = new List<ParticleSystem>[2];

	/// <summary>
	/// Playing systems for each type, keyed by position. A key that is already present makes later
	/// Create requests for that position do nothing.
	/// </summary>
	private Dictionary<Vector3i, ParticleSystem>[] usingParticleDictionary = new Dictionary<Vector3i, ParticleSystem>[2];

	/// <summary>
	/// The largest x or z distance from the player, in blocks, before an effect is recycled.
	/// ResetRecycleDistance sets it.
	/// </summary>
	private int recycleRadius = 64;

	private void Awake()
	{
		base.Awake();
		for (int i = 0; i < storedParticleTable.Length; i++)
		{
			storedParticleTable[i] = new List<ParticleSystem>();
			usingParticleDictionary[i] = new Dictionary<Vector3i, ParticleSystem>();
		}
		createRequest = new Queue<ParticleCreateRequest>();
		particlesToRemove = new List<Vector3i>();
	}

	private void Create(ParticleCreateRequest request)
	{
		ParticleType type = request.type;
		Vector3i posKey = request.posKey;
		Vector3 pos = request.pos;
		int num = (int)type;
		List<ParticleSystem> list = storedParticleTable[num];
		Dictionary<Vector3i, ParticleSystem> dictionary = usingParticleDictionary[num];
		ParticleSystem particleSystem = null;
		// A duplicate request for a position that is already playing is dropped, even if its world
		// position differs.
		if (!dictionary.ContainsKey(posKey))
		{
			// Reuses the first idle system when there is one. Otherwise it instantiates the type's
			// prefab under this controller.
			if (list.Count > 0)
			{
				particleSystem = list[0];
				list.RemoveAt(0);
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(prefabList[num]);
				gameObject.transform.parent = base.transform;
				particleSystem = gameObject.transform.GetComponent<ParticleSystem>();
			}
			particleSystem.transform.position = pos;
			particleSystem.gameObject.SetActiveRecursively(true);
			particleSystem.Play();
			dictionary.Add(posKey, particleSystem);
		}
	}

	public void Create(ParticleType type, Vector3i posKey, Vector3 pos)
	{
		// The lock lets other threads enqueue while Update drains the queue under the same lock.
		lock (createRequest)
		{
			createRequest.Enqueue(new ParticleCreateRequest(type, posKey, pos));
		}
	}

	/// <summary>
	/// Moves the block key into the player's coordinate frame by subtracting World.centerAxis. It
	/// then takes the larger of the x and z gaps and ignores height.
	/// </summary>
	private float DistanceFromPlayer(Vector3i pos, Vector3 playerPos)
	{
		pos -= World.instance.centerAxis;
		return Mathf.Max(Mathf.Abs(pos.x - playerPos.x), Mathf.Abs(pos.z - playerPos.z));
	}

	public void Recycle(ParticleType type, Vector3i posKey)
	{
		int num = (int)type;
		List<ParticleSystem> list = storedParticleTable[num];
		Dictionary<Vector3i, ParticleSystem> dictionary = usingParticleDictionary[num];
		// Unknown keys are ignored. A found system is stopped, its particles are cleared, and it
		// is deactivated before the next Create reuses it.
		if (dictionary.ContainsKey(posKey))
		{
			ParticleSystem particleSystem = dictionary[posKey];
			dictionary.Remove(posKey);
			list.Add(particleSystem);
			particleSystem.Stop();
			particleSystem.Clear();
			particleSystem.gameObject.SetActiveRecursively(false);
		}
	}

	public void RecycleAllUnused()
	{
		for (int i = 0; i < storedParticleTable.Length; i++)
		{
			// Keys are collected first and recycled afterward, because Recycle removes entries
			// from the dictionary being enumerated.
			Dictionary<Vector3i, ParticleSystem>.Enumerator enumerator = usingParticleDictionary[i].GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<Vector3i, ParticleSystem> current = enumerator.Current;
				particlesToRemove.Add(current.Key);
			}
			for (int j = 0; j < particlesToRemove.Count; j++)
			{
				Recycle((ParticleType)i, particlesToRemove[j]);
			}
			particlesToRemove.Clear();
		}
	}

	public void ResetRecycleDistance(int width)
	{
		// Converts a view width in chunks to blocks with a two-chunk margin. For example, a width
		// of 8 gives (4 + 2) * 16 = 96.
		recycleRadius = (width / 2 + 2) * 16;
	}

	private void Update()
	{
		Vector3 pos = World.instance.cytarenVib_Man.pos;
		for (int i = 0; i < storedParticleTable.Length; i++)
		{
			Dictionary<Vector3i, ParticleSystem>.Enumerator enumerator = usingParticleDictionary[i].GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<Vector3i, ParticleSystem> current = enumerator.Current;
				// Keys farther than recycleRadius are collected during enumeration and removed
				// after it ends, for the same reason as in RecycleAllUnused.
				if (DistanceFromPlayer(current.Key, pos) > (float)recycleRadius)
				{
					particlesToRemove.Add(current.Key);
				}
			}
			for (int j = 0; j < particlesToRemove.Count; j++)
			{
				Recycle((ParticleType)i, particlesToRemove[j]);
			}
			particlesToRemove.Clear();
		}
		// Requests are created only after this frame's distant effects have been recycled, so
		// those freed systems can be reused right away.
		lock (createRequest)
		{
			while (createRequest.Count > 0)
			{
				Create(createRequest.Dequeue());
			}
		}
	}
}
