// Stand-in for Devdog.General: src/ only imports the namespace.

namespace Devdog.General
{
    /// <summary>
    /// Empty here, unlike Devdog.General, whose DevdogLogger has logging methods.
    /// </summary>
    public static class DevdogLogger { }
}
