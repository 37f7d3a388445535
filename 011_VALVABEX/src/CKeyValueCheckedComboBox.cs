using System;
using System.Collections;
using System.Windows.Forms;
using ZenbeFen.WinForms.Controls;

namespace VALVABEX
{
    /// <summary>
    /// ECKeyValueCheckedComboBox
    /// </summary>
    public class CKeyValueCheckedComboBox : CheckedComboBox, IKeyValueBox
    {
        #region Variables

        /// <summary>
        /// Items list
        /// </summary>
        private ArrayList _alItems;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CKeyValueCheckedComboBox() : base()
        {
            this._alItems = new ArrayList();
            // The list is bound here. Items added to the ArrayList later are not announced to
            // the binding, so AddItem and ClearItems rebind it.
            this.DataSource = this._alItems;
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
                // SelectedKey always returns 0 and setting it does nothing. Check states are read
                // through CheckedComboBoxItems instead.
                return 0;
            }

            set
            {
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
            this._alItems.Add(new DictionaryEntry(iKey, strValue));
            this.RebindItems();
        }

        /// <summary>
        /// Rebinds the items list so the control shows its current contents.
        /// </summary>
        private void RebindItems()
        {
            this.DataSource = null;
            this.DataSource = this._alItems;
            this.DisplayMember = "Value";
            this.ValueMember = "Key";
        }

        /// <summary>
        /// This method deletes all items.
        /// </summary>
        public void ClearItems()
        {
            this._alItems.Clear();
            this.RebindItems();
        }

        /// <summary>
        /// Property for getting check state of items before any possible operation
        /// </summary>
        public ArrayList CheckedComboBoxItems
        {
            get { return this._alItems; }
        }

        /// <summary>
        /// SETS each item check state as per given parameter and bits
        /// </summary>
        /// <param name="iByte"></param>
        /// <param name="bBits"></param>
        public void SetItemsChecked(int iByte, byte bBits)
        {
            // start with the lowest bit
            byte bBIT_MASK = 0x01;

            for (int iBit = 0; iBit < 8; iBit++)
            {
                // Byte n covers items n*8 to n*8+7, so for example byte 1, bit 2 maps to item 10.
                int iItemIndex = ((iByte * 8) + iBit);
                if (iItemIndex < this.Items.Count)
                {
                    // The mask is advanced only when an item exists, but the bits beyond the last
                    // item are never used anyway.
                    base.SetItemChecked(iItemIndex, (((byte)(bBits & bBIT_MASK) != 0) ? true : false));
                    bBIT_MASK <<= 1;
                }

            }
        }

        #endregion
    }
}
