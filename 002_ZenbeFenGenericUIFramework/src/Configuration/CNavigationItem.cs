namespace ZenbeFen.GenericUI.Framework.Configuration
{
  /// <summary>
  /// Base class for an item that navigates to a named entry of the configuration.
  /// </summary>
  public abstract class CNavigationItem
  {
    #region Fields

    /// <summary>
    /// Stores the name of this item.
    /// </summary>
    private string _strName = null;

    /// <summary>
    /// Stores the reference to this item's parent item.
    /// </summary>
    private CNavigationItem _pParent = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CNavigationItem"/> class.
    /// </summary>
    /// <param name="strName">The name of this item.</param>
    /// <param name="pParent">This item's parent item.</param>
    internal CNavigationItem(string strName,
                             CNavigationItem pParent)
    {
      // Save the item name
      _strName = strName;

      // Save a reference to this item's parent
      _pParent = pParent;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Returns true, if this item has a value, otherwise false
    /// </summary>
    public bool IsDefined
    {
      // The cast to object forces a reference comparison, so any overloaded equality operator on
      // the item type is not used.
      get { return (object)GetValue() != null; }
    }

    #endregion

    #region Protected members

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The configuration item, or null if it is not defined.</returns>
    protected virtual ZenbeFen.WinForms.Configuration.CConfigurationItem GetValue()
    {
      ZenbeFen.WinForms.Configuration.CConfigurationItem pCN = null;

      // Each item asks its parent for a value, so the lookup walks up the chain to the root. A
      // derived class without a parent must override this method, because a null parent throws
      // here.
      ZenbeFen.WinForms.Configuration.CConfigurationItemCollection pCC = _pParent.GetValue() as ZenbeFen.WinForms.Configuration.CConfigurationItemCollection;

      // When the parent is undefined or is a single item rather than a collection, this item is
      // undefined too and null is returned.
      if ((object)pCC != null)
      {
        pCN = pCC[_strName];
      }

      return pCN;
    }

    #endregion
  }
}
