// Plain stand-in for NGUI's UIRoot: marks the top of a user interface hierarchy. Here the
// interface is laid out in screen pixels, so the root does not rescale anything.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
