/*
 * Declares three access modes (read, write, or both) for menu element parameter values.
 */
using ZenbeFen.GenericUI;
using System.Xml.Serialization;
namespace ZenbeFen.GenericUI.MenuElementParameter {
    public enum enumMenuElementParameterValueHandling {
        ReadOnly,
        WriteOnly,
        ReadWrite
    }
}
