/*
 * Measures wall-clock time since construction or the last Restart against a fixed span, reading
 * DateTime.Now on each query.
 */
using System;
namespace PrireLin.Tools.NetworkClasses {
	public class Timeout {
		private TimeSpan timeout;
		private DateTime startTime;
		public Timeout(TimeSpan timeout) {
			this.timeout = timeout;
			this.startTime = DateTime.Now;
		}
		public Timeout(uint timeoutMs)
			: this(TimeSpan.FromMilliseconds((double)timeoutMs)) {
		}
		public bool IsElapsed {
			get {
				return ElapsedTime >= timeout;
			}
		}
		public double ElapsedPercentage {
			get {
				// Capped at 1 once the span has elapsed; with a zero span, any positive elapsed
				// time also gives 1.
				return Math.Min(1, (double)ElapsedTime.Ticks / (double)timeout.Ticks);
			}
		}
		public TimeSpan ElapsedTime {
			get {
				return DateTime.Now - startTime;
			}
		}
		public void Restart() {
			this.startTime = DateTime.Now;
		}
	}
}
