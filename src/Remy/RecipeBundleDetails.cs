/*
 * Bundle detail indices: version 0, bundle 1.
 */
namespace Remy
{
    public enum RecipeBundleDetails
    {
        eVersion = 0,
        eBundle
    }
}
