/*
 * Builds a 1024-slot table from item id to position in the UV array, with -1 for ids that have no
 * entry.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class cytarenClass_ItemMaterialHolder : MonoInstance<cytarenClass_ItemMaterialHolder>
{
	[FormerlySerializedAs("itemUVArray")]
	public  TextureUVUnion[] cytarenVib_ItemUV_Array;

	[FormerlySerializedAs("itemUVIndex")]
	public  int[] cytarenVib_ItemUV_Index;

	[FormerlySerializedAs("texturePacker")]
	public  ItemTexturePacker cytarenVib_Texture_Packer;

	public void InitializeIndex()
	{
		this.cytarenVib_ItemUV_Index = new int[1024];
		
		for(int i=0; i<this.cytarenVib_ItemUV_Index.Length; ++i)
		{
			this.cytarenVib_ItemUV_Index[i] = -1;
		}

		for(int i=0; i<this.cytarenVib_ItemUV_Array.Length; ++i)
		{
			// An id outside 0..1023 throws, and when ids repeat the later entry wins.
			this.cytarenVib_ItemUV_Index[this.cytarenVib_ItemUV_Array[i].id] = i;
		}
	}
}
