/*
 * Registers an empty component under the "Simple Sprite Combine" Add Component menu entry.
 */
using UnityEngine;

[AddComponentMenu("Simple Sprite Combine")]
public class SimpleSpriteCombine : MonoBehaviour
{

}
