using System;
using System.Windows.Forms;
using System.Collections;

namespace VALVABEX
{
	/// <summary>
	/// CKeyValueComboBox
	/// </summary>
	public class CKeyValueComboBox : ComboBox, IKeyValueBox
	{
		/// <summary>
		/// Key returned when no item is selected.
		/// </summary>
		private const int _ciInvalidKey = -1;

		/// <summary>
		/// Hashtable to find whether the item has already inserrted by using key value.
		/// </summary>
		private Hashtable _htIndex;

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CKeyValueComboBox() : base()
		{
			this._htIndex = new Hashtable(10);

			this.DisplayMember = "Value";
			this.ValueMember = "Key";
		}
		
		#endregion

		#region Function

		/// <summary>
		/// This method gets the Key value of the selected item.
		/// </summary>
		public int SelectedKey 
		{
			get 
			{
				if (this.SelectedItem == null)
				{
					return _ciInvalidKey;
				}

				// The key is unboxed as int. AddItem stores every key as int, so this cast
				// matches.
				return (int)((DictionaryEntry)this.SelectedItem).Key;
			}

			set 
			{
				// Keys that are not registered are ignored, so the current selection stays as it
				// is.
				if (this._htIndex.Contains(value))
				{
					this.SelectedIndex = (int)this._htIndex[value];
				};
			}
		}

		/// <summary>
		/// This method adds a key and value pair to the control.
		/// </summary>
		/// <param name="iKey">Key</param>
		/// <param name="strValue">Value</param>
		public void AddItem(int iKey, string strValue)
		{
			// Add an item to be registered to the list.
			int iIndex = this.Items.Add(new DictionaryEntry(iKey, strValue));

			// I register the index of the item on the object registered now to distinguish with the Key value.
			this._htIndex.Add(iKey, iIndex);
		}

		/// <summary>
		/// This method deletes all items.
		/// </summary>
		public void ClearItems()
		{
			this.Items.Clear();
			// The index table has to be cleared along with Items. Otherwise it would keep keys
			// pointing at removed indices.
			this._htIndex.Clear();
		}

		/// <summary>
		/// Replace item for index specified
		/// </summary>
		/// <param name="iIndex"></param>
		/// <param name="strNewValue"></param>
		public void ReplaceItemValue(int iIndex, string strNewValue)
		{
			// An index outside the list leaves the items as they are.
			if (iIndex >= 0 && iIndex < this.Items.Count)
			{
				// The entry is rebuilt because DictionaryEntry is a value type. Assigning it back
				// to the same index keeps the key and position and changes only the display text.
				this.Items[iIndex] = new DictionaryEntry(((DictionaryEntry)this.Items[iIndex]).Key, strNewValue);
			}
		}
		#endregion
	}
}
