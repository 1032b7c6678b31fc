/*
 * Gives the fixed money each crop type and item type pays, by looking it up in two tables. The
 * constructor keeps nothing, so every player gets the same values. A type missing from a table
 * makes the lookup throw KeyNotFoundException.
 */
using System.Collections.Generic;

/// <summary>
/// What each crop and item pays a farmer.
/// </summary>
public class CollectMoneyMap {
    private static readonly Dictionary<CropType, int> CROP_REWARDS = new Dictionary<CropType, int> {
        { CropType.Melon, 20 }, { CropType.Pumpkin, 18 }, { CropType.Tomato, 12 }, { CropType.Carrot, 10 }, { CropType.Cabbage, 15 }
    };
    private static readonly Dictionary<ItemType, int> ITEM_REWARDS = new Dictionary<ItemType, int> {
        { ItemType.HouseKey, 10 }, { ItemType.Wallet, 15 }, { ItemType.CellPhone, 20 }, { ItemType.WeddingRing, 25 },
        { ItemType.GoldBar, 30 }, { ItemType.MilkBottle, 5 }, { ItemType.Truffle, 10 }
    };

    public CollectMoneyMap(int playerIndex) {
    }

    public int GetCropReward(CropType cropType) {
        return CROP_REWARDS[cropType];
    }

    public int GetItemReward(ItemType itemType) {
        return ITEM_REWARDS[itemType];
    }
}
