using System;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    /// <summary>
    /// Represents the event-arguments, which are used when the current language-ID has changed on the module.
    /// </summary>
    public class CSdkModuleLanguageChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds exactly the ID the host sent, so it can be null.
		/// </summary>
		private string _strLanguageID;
		#region [ Construction / Destruction ]

        /// <summary>
        /// Initializes a new instance of the <see cref="CSdkModuleLanguageChangedEventArgs"/> class.
        /// </summary>
        /// <param name="strLanguageID">The new language-ID.</param>
		public CSdkModuleLanguageChangedEventArgs(string strLanguageID)
		{
			// Holds the ID as the host passed it; its form and whether it is null are not checked.
			_strLanguageID = strLanguageID;
		}
		#endregion

        /// <summary>
        /// Gets the new language-ID.
        /// </summary>
        /// <value>The new language-ID.</value>
		public string LanguageID
		{
			get
			{
                return _strLanguageID;
			}
		}
	}
}
