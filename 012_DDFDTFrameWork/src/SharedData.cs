/*
 * Holds one static Hashtable that any code in the assembly can read or replace.
 */
using System.Collections;

internal class SharedData
{
    /// <summary>
    /// Stays null until some code assigns it.
    /// </summary>
    internal static Hashtable Table;
}
