// Stand-in for SimpleFramework.UI: src/ only imports the namespace.

namespace SimpleFramework.UI
{
    public static class UIPanels { }
}
