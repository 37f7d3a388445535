using System.Collections;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// When a class implements this interface then some logging format adapter may extract 
	/// additional information about an object instance from it. The format of the output depends 
	/// on which format adapter is loaded into the framework. 
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IInstancePropertyInfo
	{
		
		/// <summary>
		/// Returns an enumeratable object with the names and values of the object's properties.
		/// </summary>
		/// <returns>An enumerable of DictionaryEntry items holding property names and values.</returns>
		System.Collections.IEnumerable GetProperties();
	}
}
