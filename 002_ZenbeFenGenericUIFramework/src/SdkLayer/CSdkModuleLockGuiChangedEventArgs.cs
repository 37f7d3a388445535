using System;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    /// <summary>
    /// Represents the event-arguments, which are used when the GUI-locked-state has changed  
    /// on the module.
    /// </summary>
    public class CSdkModuleLockGuiChangedEventArgs : EventArgs
	{
		#region [ Fields ]
		/// <summary>
		/// The locked state after the change; it is read-only, so a handler cannot change the state
		/// that the other handlers see.
		/// </summary>
		private bool _bGuiLocked;
		#endregion
		
        /// <summary>
        /// Initializes a new instance of the <see cref="CSdkModuleLockGuiChangedEventArgs"/> class.
        /// </summary>
        /// <param name="bGuiLocked">
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             <c>true</c> The GUI are locked;
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             <c>false</c> The GUI are not locked.
        ///         </description>
        ///     </item>
        /// </list>            
        /// </param>
		public CSdkModuleLockGuiChangedEventArgs(bool bGuiLocked)
		{
			// The module raises these arguments only when the state has actually flipped, so the
			// value is always the opposite of the state before.
			_bGuiLocked = bGuiLocked;
		}

        /// <summary>
        /// Gets a value indicating whether the new state is GUI-locked or not.
        /// </summary>
        /// <value>
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             <c>true</c> The GUI are locked;
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             <c>false</c> The GUI are not locked.
        ///         </description>
        ///     </item>
        /// </list>            
        /// </value>
		public bool GuiLocked
		{
			get
			{
                return _bGuiLocked;
			}
		}
    }
}
