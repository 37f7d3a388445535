using System;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Use this attribute in order to declare a class as a LogAdapter,
	/// in order to let it be found implicitly by the Log class when the
	/// class is loaded into mem.
	/// </summary>
	/// <remarks>
	/// DOES CURRENTLY NOT WORK!!!
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
	public class LogAdapterAttribute : Attribute
	{
		/// <summary>
		/// Marker attribute with no data; one per class.
		/// </summary>
		public LogAdapterAttribute()
		{
		}
	}
}
