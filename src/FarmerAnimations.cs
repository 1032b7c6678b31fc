/// <summary>
/// Maps farmer actions to animation names; Fall plays "FallBack", both Special and Super play
/// "Summon", and the rest use their own names.
/// </summary>
public struct FarmerAnimations
{
    public const string Attack = "Attack";
    public const string Collect = "Collect";
    public const string Fall = "FallBack";
    public const string Fertilize = "Fertilize";
    public const string Harvest = "Harvest";
    public const string Hurt = "Hurt";
    public const string Idle = "Idle";
    public const string Remove = "Remove";
    public const string Search = "Search";
    public const string Special = "Summon";
    public const string Super = "Summon";
    public const string Water = "Water";
}
