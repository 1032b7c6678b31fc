/*
 * Builds the 7 x 5 tile grid, indexed [column, row], and lists the soil tiles for crop spawning.
 * The start and lost-and-found tiles below point at cells this layout creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Field : MonoBehaviour {
    public const int NUM_ROWS = 5;
    public const int NUM_COLS = 7;
    public FieldTile[,] Tiles { get; private set; }
    public List<FieldTile> SoilTiles { get; private set; }

    public FieldTile LeftStartTile { get { return Tiles[0, 2]; } }
    public FieldTile RightStartTile { get { return Tiles[NUM_COLS - 1, 2]; } }
    public FieldTile LostAndFoundTile { get { return Tiles[3, 0]; } }

    public void Initialize() {
        Tiles = new FieldTile[NUM_COLS, NUM_ROWS];
        SoilTiles = new List<FieldTile>();
        // With 7 columns grassWidth is floor(2.1) = 2 and rightStart is floor(4.57) = 4, so
        // columns 0-1 are left grass, 2-4 soil and 5-6 right grass.
        int grassWidth = Mathf.FloorToInt(NUM_COLS * 0.3f);
        int rightStart = Mathf.FloorToInt((NUM_COLS / 3f) * 2f - 0.1f);
        for (int x = 0; x < NUM_COLS; x++) {
            for (int y = 0; y < NUM_ROWS; y++) {
                FieldTileType type = FieldTileType.None;
                // Row 0 holds only the lost-and-found tile at column 3; its other cells stay None,
                // which no farmer may enter.
                if (x == Mathf.FloorToInt(NUM_COLS / 2f) && y == 0) {
                    type = FieldTileType.LostAndFound;
                } else if (y > 0) {
                    if (x < grassWidth) {
                        type = FieldTileType.Left_Grass;
                    } else if (x > rightStart) {
                        type = FieldTileType.Right_Grass;
                    } else {
                        type = FieldTileType.Soil;
                    }
                }
                FieldTile tile = new FieldTile(x, y, type);
                Tiles[x, y] = tile;
                if(type == FieldTileType.Soil) {
                    SoilTiles.Add(tile);
                }
            }
        }
    }

    void Update() {
        
    }
}
