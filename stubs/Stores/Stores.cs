// Stand-in for the Stores plugin namespace: src/ only imports it.

namespace Stores
{
    public static class StoreSettings { }
}
