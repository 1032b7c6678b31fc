/// <summary>
/// Ways an item can be collected: automatically, by pickup, or lost-and-found.
/// </summary>
public enum ItemCollectionMethod
{
    AutoCollect, PickUp, LostAndFound
}
