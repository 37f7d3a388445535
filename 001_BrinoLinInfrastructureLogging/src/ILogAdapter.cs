using System;
using System.Runtime.InteropServices;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Classes implementing this interface are able to convert an object implementing 
	/// some kind of debug interface into a string format.
	/// </summary>
	[ComVisible(false)]
	public interface ILogAdapter
	{
		/// <summary>
		/// Returns the type of the interface intended to be handled by the adapter.
		/// </summary>
		/// <returns>The type of the interface handled in ObjectToString.</returns>
		Type GetHandledInterfaceType();

		/// <summary>
		/// Converts an object handing a specified interface in some string format.
		/// </summary>
		string ObjectToString(Object o);
	}

}
