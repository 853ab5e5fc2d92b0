// Stand-in for SlimUI Modern Menu (SlimUI.ModernMenu): src/ only imports the namespace.

namespace SlimUI.ModernMenu
{
    public static class UIMenus { }
}
