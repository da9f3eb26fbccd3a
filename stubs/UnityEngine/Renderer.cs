// Stand-in for Unity's Renderer, SortingLayer and CanvasRenderer: materials and sorting values that nothing draws.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct SortingLayer
	{
		// Stand-in: every layer name that is used exists; "Default" is 0.
		static readonly List<string> layerNames = new List<string> { "Default" };

		public static int NameToID(string name)
		{
			int id = layerNames.IndexOf(name);
			if (id < 0)
			{
				layerNames.Add(name);
				id = layerNames.Count - 1;
			}
			return id;
		}

		public static string IDToName(int id)
		{
			return id >= 0 && id < layerNames.Count ? layerNames[id] : "";
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material[] m_Materials = new Material[0];
		[SerializeField] private int m_SortingLayerID;
		[SerializeField] private int m_SortingOrder;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
		}

		public int sortingLayerID
		{
			get { return m_SortingLayerID; }
			set { m_SortingLayerID = value; }
		}

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(m_SortingLayerID); }
			set { m_SortingLayerID = SortingLayer.NameToID(value); }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}
	}

	public sealed class CanvasRenderer : Component
	{
		[SerializeField] private Mesh m_Mesh;
		[SerializeField] private Material[] m_Materials = new Material[0];

		public int materialCount
		{
			get { return m_Materials.Length; }
			set { System.Array.Resize(ref m_Materials, value); }
		}

		public void SetMesh(Mesh mesh) { m_Mesh = mesh; }

		public void SetMaterial(Material material, int index) { m_Materials[index] = material; }
	}
}
