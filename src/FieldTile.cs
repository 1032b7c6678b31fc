using System.Collections.Generic;

/// <summary>
/// One cell of the field: its place and type, the occupants standing on it, its crop and the item
/// lying on it.
/// </summary>
public class FieldTile {
    public const float TILE_SIZE = 2f;

    private List<IOccupant> _occupants = new List<IOccupant>();

    public int Col { get; private set; }
    public int Row { get; private set; }
    public FieldTileType Type { get; private set; }
    public float XPos { get { return Col * TILE_SIZE; } }
    public float ZPos { get { return Row * TILE_SIZE; } }

    public Crop Crop { get; set; }
    // A destroyed crop compares equal to null, so it no longer counts.
    public bool HasCrop { get { return Crop != null; } }
    public Item Item { get; set; }
    public bool HasPickUpItem { get { return Item != null && Item.CollectionMethod == ItemCollectionMethod.PickUp; } }
    public bool IsOccupied { get { return _occupants.Count > 0; } }

    public FieldTile(int col, int row, FieldTileType type) {
        Col = col;
        Row = row;
        Type = type;
    }

    public void AddOccupant(IOccupant occupant) {
        _occupants.Add(occupant);
    }

    public void RemoveOccupant(IOccupant occupant) {
        _occupants.Remove(occupant);
    }

    public IOccupant GetOccupantByType(EntityType type) {
        return _occupants.Find(occupant => occupant.Type == type);
    }
}
