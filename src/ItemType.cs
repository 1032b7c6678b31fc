/// <summary>
/// The seven kinds of item, from house key to truffle.
/// </summary>
public enum ItemType
{
    HouseKey, Wallet, CellPhone, WeddingRing, GoldBar, MilkBottle, Truffle
}
