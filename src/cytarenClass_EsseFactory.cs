/*
 * Holds the entity prototypes and rebuilds saved entities by the "id" int in their NBT compound,
 * which Awake makes equal to each prototype's array index.
 */
using UnityEngine;
using LibNbt.Tags;


using UnityEngine.Serialization;

public class cytarenClass_EsseFactory : MonoInstance<cytarenClass_EsseFactory> {

	[FormerlySerializedAs("entityList")]
	public Entity[] cytarenVib_Esse_List;

	private void Awake ()
	{
		base.Awake();
		// Set the entity id
		for(int i=0; i<cytarenVib_Esse_List.Length; ++i)
			cytarenVib_Esse_List[i].entityID = i;

	}

	public void CreateEntityFromNbtCompound(NbtCompound entityCompound)
	{
		int id = entityCompound.Get<NbtInt>("id").Value;

		this.GetEntityByID(id).Create( entityCompound );
	}

	public Entity GetEntityByID(int entityID)
	{
		// There is no bounds check, so an id outside the list throws.
		return this.cytarenVib_Esse_List[entityID];
	}

	public void Recycle( Entity entity )
	{
		entity.Recycle(false);
	}
}
