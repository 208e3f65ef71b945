/// <summary>
/// Marker subclass; the player's door handler recognises it by type name.
/// </summary>
public class Door : InteractableObject {
}
