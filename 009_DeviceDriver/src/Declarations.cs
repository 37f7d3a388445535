/*
 * Holds a schema version string as a compile-time constant on a struct.
 */
namespace DeviceDriver
{
    public struct Declarations
    {
        public const string SchemaVersion = "";
    }
}
