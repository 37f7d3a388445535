/*
 * Declares two enumerations: the kinds of menu element, where -1 marks an invalid kind and the
 * other members carry fixed values with gaps, and the user role levels, where -1 means no role.
 */
namespace ZenbeFen.GenericUI.Framework
{
    #region definition menu element types
    public enum enumMenuElementType
    {
        Invalid = -1,
        Variable = 0,
        Method = 1,
        Menu = 2,
        EditDisplay = 3,
        WriteAsOne = 7,
        Collection = 9,
        ItemArray = 10,
        Record = 13
    }
    #endregion definition menu element types

    #region definition user roles
    public enum enumUserRoleKind
    {
        /// <summary>No role reported yet.</summary>
        Undefined = -1,
        Observer = 0,
        Operator = 1,
        Maintenance = 2,
        PlanningEngineer = 3,
        Administrator = 4
    }
    #endregion definition user roles
}
