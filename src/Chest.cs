using UnityEngine;

// The chest that a blueprint flies into; its name is the key saved once the blueprint is collected.
public class Chest : MonoBehaviour
{
}
