/// <summary>
/// Input axis and button names kept as shared read-only strings; MouseLook reads its two mouse axes
/// through them.
/// </summary>
public class InputConstants
{
    public static readonly string MouseX = "Mouse X";
    public static readonly string MouseY = "Mouse Y";
    public static readonly string Horizontal = "Horizontal";
    public static readonly string Vertical = "Vertical";
    public static readonly string Interact = "Interact";
    public static readonly string Run = "Run";
    public static readonly string Torch = "Torch";
}
