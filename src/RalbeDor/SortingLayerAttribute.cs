/*
 * Declares an empty marker attribute that can decorate serialized fields through
 * PropertyAttribute.
 */
using UnityEngine; 

namespace RalbeDor
{
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
