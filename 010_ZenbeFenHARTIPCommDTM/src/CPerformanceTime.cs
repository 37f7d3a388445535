/*
 * Measures intervals in milliseconds from Stopwatch timestamps. The constructor derives a
 * ticks-per-millisecond factor that every conversion divides or multiplies by, and SetStart fixes
 * the reference points read by the two elapsed properties.
 */
using System;

namespace ZenbeFen.HARTIPCommDTM
{
	/// <summary>
	///		performance time measuring 
	/// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CPerformanceTime
	{
		double	_frequency;
		long	_startTick;
		long	_startTickInc;


		/// <summary>
		///		constructor 
		/// </summary>
		public CPerformanceTime()
		{
			long freqUnit=1;

			freqUnit = System.Diagnostics.Stopwatch.Frequency;
			// Ticks per millisecond: a Frequency of 10,000,000 gives 10000, so 25000 ticks read as
			// 2.5 ms.
			_frequency = freqUnit/1000.0;
		}



		public static long CurrentTimeTick 
		{	
			get 
			{
				long ret=0;

				ret = System.Diagnostics.Stopwatch.GetTimestamp();

				return ret;
			}
		}

		public double CurrentTimeMS 
		{	
			get 
			{
				long ret=0;

				ret = System.Diagnostics.Stopwatch.GetTimestamp();

				return ret / _frequency;
			}
		}


		public double TimeElapstMS 
		{	
			get 
			{
				long ret=0;

				ret = System.Diagnostics.Stopwatch.GetTimestamp();

				return (ret - _startTick) / _frequency;
			}
		}


		/// <summary>
		/// Returns the time since SetStart or since the previous read of this property, then moves
		/// the reference to now, so consecutive reads give lap times.
		/// </summary>
		public double TimeElapstIncMS 
		{	
			get 
			{
				long curr = 0, ret;

				curr = System.Diagnostics.Stopwatch.GetTimestamp();
				ret = curr - _startTickInc;
				_startTickInc = curr;

				return ret / _frequency;
			}
		}


		public void SetStart() 
		{	
			_startTick = System.Diagnostics.Stopwatch.GetTimestamp();
			_startTickInc = _startTick;
		}



		public long MS2Ticks(double ms)
		{
			return Convert.ToInt64(ms * _frequency);
		}


		public double Ticks2MS(long ticks)
		{
			return (ticks / _frequency);
		}

	}
}
