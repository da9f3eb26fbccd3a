/*
 * Pushes a chosen mesh and material list into the sibling CanvasRenderer whenever the component is
 * enabled or its inspector values change, in edit mode as well as play mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]	  
public class SetMeshMaterials : MonoBehaviour
{
	public Mesh TheMesh;
	public List<Material> Materials;

	void ResetData()
	{
		CanvasRenderer renderer = GetComponent<CanvasRenderer>();
		renderer.SetMesh( TheMesh );
		renderer.materialCount = Materials.Count;

		for( int i = 0; i < Materials.Count; i++ )
			renderer.SetMaterial(Materials[ i ], i );
	}

	void OnEnable()
	{
		ResetData();
	}

	void OnValidate()
	{
		ResetData();
	}
}
