/// <summary>
/// Subclass of InteractableObject with an empty body, used as a type marker.
/// </summary>
public class MedicalRecords : InteractableObject
{

}
