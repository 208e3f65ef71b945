/*
 * Empty component that marks scene objects the player's raycast can act on.
 */
using UnityEngine;

public class InteractableObject : MonoBehaviour
{
}
