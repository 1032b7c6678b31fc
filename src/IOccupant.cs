/*
 * Contract for field occupants: kind, tile, position, and allowed tile kinds.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IOccupant
{
    EntityType Type { get; }
    FieldTile Tile { get; set; }
    Vector3 Position { get; set; }
    HashSet<FieldTileType> EligibleTileTypes { get; }
}
