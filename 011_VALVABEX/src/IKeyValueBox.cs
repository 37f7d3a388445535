namespace VALVABEX
{
	/// <summary>
	/// Summary description for IKeyValueBox.
	/// </summary>
	public interface IKeyValueBox
	{
        /// <summary>
        /// Key of the currently selected item.
        /// </summary>
        int SelectedKey { get; set; }
        /// <summary>
        /// Adds an item shown as the text under the key.
        /// </summary>
        void AddItem (int iKey, string strValue); 
        void ClearItems ();
	}
}
