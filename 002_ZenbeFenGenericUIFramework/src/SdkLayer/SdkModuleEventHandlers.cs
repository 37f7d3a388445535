/*
 * Declares the four delegate types for SDK module notifications: connection status, language, GUI
 * lock changes and disconnect queries. Each takes a sender and its own event args type.
 */
namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    #region defining event handlers
    public delegate void SdkModuleConnectionStatusChangedEventHandler(object sender, CSdkModuleConnectionStatusChangedEventArgs e);
    public delegate void SdkModuleLanguageChangedEventHandler(object sender, CSdkModuleLanguageChangedEventArgs e);
    public delegate void SdkModuleLockGuiChangedEventHandler(object sender, CSdkModuleLockGuiChangedEventArgs e);
    public delegate void SdkModuleQueryingDisconnectEventHandler(object sender, CSdkModuleQueryingDisconnectEventArgs e);
    #endregion defining event handlers
}
