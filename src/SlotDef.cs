/// <summary>
/// A slot of the card game's layout.
/// </summary>
[System.Serializable]
public class SlotDef
{
}
