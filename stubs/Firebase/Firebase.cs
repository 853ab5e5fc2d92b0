// Stand-in for the Firebase SDK (Firebase, Firebase.Extensions): src/ only imports these namespaces.

namespace Firebase
{
    public static class FirebaseApp { }
}

namespace Firebase.Extensions
{
    public static class TaskExtension { }
}
