namespace ZenbeFen.GenericUI.Framework.Configuration
{
  using System;

  /// <summary>
  /// This class is used to manage the configuration for this framework.
  /// </summary>
  public class CConfiguration
  {
    /// <summary>
    /// The name of the UI configuration XML file.
    /// </summary>
    private static readonly string _sstrUIConfigurationXMLFileName = "UIConfiguration.xml";

    /// <summary>
    /// The name of the UI configuration XSD file.
    /// </summary>
    private static readonly string _sstrUIConfigurationXSDFileName = "UIConfiguration.xsd";

    /// <summary>
    /// The name of the root collection in the UI configuration.
    /// </summary>
    private static readonly string _sstrUIConfigurationRoolCollectionName = "Root";

    /// <summary>
    /// The UI configuration path.
    /// </summary>
    private static string _strUIConfigurationPath = string.Empty;

    /// <summary>
    /// The UI configuration.
    /// </summary>
    private static ZenbeFen.WinForms.Configuration.CConfigurationItemCollection _pUIConfiguration = null;

    /// <summary>
    /// The UI configuration navigator.
    /// </summary>
    private static CConfigurationNavigator _pNavigator = null;

    /// <summary>
    /// Initializes the <see cref="CConfiguration"/> class.
    /// </summary>
    static CConfiguration()
    {
      // Initialize log
      global::BrinoLin.Infrastructure.Logging.Log.Initialize();
    }

    #region Properties

    /// <summary>
    /// Gets the UI configuration path.
    /// </summary>
    /// <value>The UI configuration path.</value>
    public static string UIConfigurationPath
    {
      get { return _strUIConfigurationPath; }
    }

    /// <summary>
    /// Gets the UI configuration.
    /// </summary>
    public static ZenbeFen.WinForms.Configuration.CConfigurationItemCollection UIConfiguration
    {
      get { return _pUIConfiguration; }
    }

    /// <summary>
    /// Gets the UI configuration navigator.
    /// </summary>
    public static CConfigurationNavigator Navigator
    {
      get { return _pNavigator; }
    }

    #endregion

    #region Public static methods

    /// <summary>
    /// Initializes the specified class.
    /// </summary>
    /// <param name="pSdkManager">The SDK manager</param>
    public static void Initialize(global::SDKTYPELIBLib.ISDKManager pSdkManager)
    {
      // The SDK manager is only used to find the data path, so both overloads end up in the same
      // load-once logic below.
      Initialize(pSdkManager.DDInformation.DataPath);
    }

    /// <summary>
    /// Initializes the specified class.
    /// </summary>
    /// <param name="strUIConfigurationPath">The Client Data path where the configuration XML file resides</param>
    public static void Initialize(string strUIConfigurationPath)
    {
      // Load the UI configuration
      if (_pUIConfiguration == null)
      {
        // Save the UI configuration path
        _strUIConfigurationPath = strUIConfigurationPath;

        // A null or empty path skips the folder checks, so the XML and XSD file names are combined
        // with an empty folder and resolved against the current working directory.
        if (_strUIConfigurationPath != null && _strUIConfigurationPath != string.Empty)
        {
          // A path naming an existing file is accepted too, and reduced to its folder; for example
          // a full path to UIConfiguration.xml becomes the folder that holds it.
          if (System.IO.File.Exists(_strUIConfigurationPath) == true)
          {
            // Build path, containing only the directory name
            _strUIConfigurationPath = System.IO.Path.GetDirectoryName(_strUIConfigurationPath);
          }

          // The error is logged before it is thrown, so a missing folder is recorded even if the
          // caller catches the exception. The stored path keeps the bad value.
          if (System.IO.Directory.Exists(_strUIConfigurationPath) == false)
          {
            string strError = string.Format("The UI configuration path doesn't exists: {0}", _strUIConfigurationPath);

            global::BrinoLin.Infrastructure.Logging.Log.Error(null, strError);

            throw new System.ApplicationException(strError);
          }
        }

        // Load the UI configuration
        _pUIConfiguration = new ZenbeFen.WinForms.Configuration.CConfigurationItemCollection(_sstrUIConfigurationRoolCollectionName,
                                                                                                (ZenbeFen.WinForms.Configuration.CConfigurationItem[])ZenbeFen.WinForms.Configuration.CConfigurationParser.Parse(System.IO.Path.Combine(_strUIConfigurationPath, _sstrUIConfigurationXMLFileName),
                                                                                                                                                                                                       System.IO.Path.Combine(_strUIConfigurationPath, _sstrUIConfigurationXSDFileName)));

        // The navigator is created only when a collection exists. Because the whole load is
        // guarded by the configuration being null, a later call with another path does nothing
        // once loading has succeeded.
        if (_pUIConfiguration != null)
        {
          // Create the Navigator
          _pNavigator = new CConfigurationNavigator(_pUIConfiguration);
        }
      }
    }

    #endregion
  }
}
