namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// When a class implements this interface then some logging format adapter may extract 
	/// additional information about an object instance from it. The format of the output depends 
	/// on which format adapter is loaded into the framework. 
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IInstanceInfo
	{
		/// <summary>
		/// Returns a string holding information about the name of the instance. The format of this
		/// string is not given by the interface.
		/// </summary>
		/// <returns>A string containing information about the instance name.</returns>
		string InstanceName();

		/// <summary>
		/// Returns a string holding information about the context of the instance. The format of this
		/// string is not given by the interface.
		/// </summary>
		/// <returns>A string containing information about the context of the instance.</returns>
		string ContextInfo();
	}
}
