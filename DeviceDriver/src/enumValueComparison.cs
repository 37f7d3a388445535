/*
 * Lists comparison kinds as int values numbered from zero in declaration order, so inserting or
 * reordering members renumbers later ones.
 */
namespace DeviceDriver
{
   public enum enumValueComparison : int
   {
     enLess, 
     enLessOrEqual, // = 1
     enEqual, // = 2
     enGreaterOrEqual,
     enGreater,
     enUnequal,
     enEqualIgnoreCaseTrim,
     enUnequalIgnoreCaseTrim,
     enAndIsNull,
     enAndIsNotNull,
     enIsListed,
     enIsUnlisted
   };
}
