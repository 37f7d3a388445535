namespace ZenbeFen.GenericUI.Framework.Interface
{
    /// <summary>The header area of the device page.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IHeader : IModuleControl
    {
    }

    /// <summary>The menu (or toolbar) area of the device page.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IMenu : IModuleControl
    {
    }

    /// <summary>The footer area of the device page.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IFooter : IModuleControl
    {
    }

    /// <summary>The display area that shows the parameters of the selected menu.</summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IDisplay : IModuleControl
    {
    }
}
