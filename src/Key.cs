/// <summary>
/// Marker subclass of InteractableObject that adds no members of its own.
/// </summary>
public class Key : InteractableObject
{

}
