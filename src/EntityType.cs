/// <summary>
/// Tells which kind of thing an entity is: farmer, animal, crop, item.
/// </summary>
public enum EntityType
{
    Farmer, Animal, Crop, Item
}
