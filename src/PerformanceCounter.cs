/*
 * Wraps the Windows high-resolution counter for interval timing. startCount and stopCount read raw
 * counter values, and totalPerf holds their difference in counter ticks; dividing by
 * QueryPerformanceFrequency (ticks per second) turns that into time.
 */
using System.Runtime.InteropServices;

namespace jordan_svd
{	
	/// <summary>
	/// Summary description for PerformanceCounter.
	/// </summary>
	public class PerformanceCounter
	{ 
		public long startPerf;
		public long stopPerf;
		public long totalPerf;
		public long tickCount;
		[DllImport("Kernel32.dll")]
		public static extern bool QueryPerformanceCounter(
			out long perfcount );
		[DllImport("Kernel32.dll")]
		public static extern bool QueryPerformanceFrequency(
			out long freq );

		[DllImport("Kernel32.dll")]
		public static extern long GetTickCount();
		
		public PerformanceCounter()
		{	totalPerf = 0;
		}

		public void startCount()
		{
			startPerf = QueryPerformanceCounter();
		}

		public void stopCount()
		{
			stopPerf = QueryPerformanceCounter();
			// Stays meaningful only after startCount. A second stopCount without a new start
			// measures again from the same start.
			totalPerf = stopPerf-startPerf;
		}

		public long QueryPerformanceCounter()
		{	long count;
			QueryPerformanceCounter(out count );
			return count;
		}

		public long QueryPerformanceFrequency()
		{	long val;
			QueryPerformanceFrequency(out val);
			return val;
		}

	}
}
