// Stand-in for Unity's Profiler: memory figures from the .NET garbage collector and texture sizes.
using System;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		// Textures count four bytes a pixel; other objects nothing.
		public static int GetRuntimeMemorySize(Object o)
		{
			Texture texture = o as Texture;
			return texture != null ? texture.width * texture.height * 4 : 0;
		}

		public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }

		// The heap as of the last collection, and never less than what is allocated now.
		public static uint GetTotalReservedMemory() { return Math.Max(GetTotalAllocatedMemory(), (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue)); }
	}
}
