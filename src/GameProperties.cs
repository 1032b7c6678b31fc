/// <summary>
/// Farmer classes, named for their animal; farmer prefabs load from Prefabs/Farmers/{class}Farmer.
/// </summary>
public static class GameProperties {
    public static readonly string[] CHARACTER_CLASS_NAMES = { "Cow", "Chicken", "Sheep", "Goat", "Horse", "Pig" };
}
