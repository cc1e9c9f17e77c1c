/// <summary>
/// One element of a parsed XML document, as PT_XMLHashList holds them.
/// </summary>
public class PT_XMLHashtable
{
}
