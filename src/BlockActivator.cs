using UnityEngine;

// Marks a collider that activates blocks; the triggers of merchants and music blocks ignore it.
public class BlockActivator : MonoBehaviour
{
}
