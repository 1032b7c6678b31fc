/// <summary>
/// Kinds of field tile an occupant may stand on, plus None.
/// </summary>
public enum FieldTileType
{
    None, Soil, Left_Grass, Right_Grass, LostAndFound
}
