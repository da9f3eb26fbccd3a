/*
 * Restarts one shared stopwatch from zero; without Reset, elapsed time would keep accumulating.
 */
using System.Diagnostics;

public static class StopWatchHelper
{
	private static readonly Stopwatch watch = new Stopwatch();

	public static void Start()
	{
		watch.Reset();
		watch.Start();
	}
}
