/// <summary>
/// Tag strings for farmer and summon objects, kept as constants.
/// </summary>
public struct Tags
{
    public const string Farmer = "Farmer";
    public const string Summon = "Summon";
}
