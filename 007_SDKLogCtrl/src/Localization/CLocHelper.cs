using System.Globalization;
using System.Resources;

namespace Localization
{
    /// <summary>The module's texts (the resources SDKLogCtrl.Labels) in the current UI language.</summary>
    public static class CLocHelper
    {
        private static readonly ResourceManager _pResources = new ResourceManager("SDKLogCtrl.Labels", typeof(CLocHelper).Assembly);

        /// <summary>The text of that key; the key itself when no text has it.</summary>
        public static string GetString(string strKey)
        {
            return _pResources.GetString(strKey, CultureInfo.CurrentUICulture) ?? strKey;
        }
    }
}
