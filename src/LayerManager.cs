/// <summary>
/// Holds Unity layer numbers as constants; 5 is Unity's built-in UI layer.
/// </summary>
public class LayerManager
{
    public const int Invisible = 8;
    public const int UI = 5;
}
