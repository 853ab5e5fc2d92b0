// Stand-in for MyBox: src/ only imports the namespace.

namespace MyBox
{
    public static class MyBoxAttributes { }
}
