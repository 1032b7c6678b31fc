using UnityEngine;

/// <summary>
/// A farmer's summon: sends its animal from the tile in front of the farmer, away from them. The
/// Special sends one on the farmer's row, the Super one on every row above the bottom.
/// </summary>
public class Summon : MonoBehaviour {
    [SerializeField]
    private GameObject _animalPrefab;

    public void StartSummon(Farmer farmer, Field field) {
        int firstRow = farmer.Tile.Row;
        int lastRow = farmer.Tile.Row;
        if (this == farmer.Super) {
            firstRow = 1;
            lastRow = Field.NUM_ROWS - 1;
        }
        for (int row = firstRow; row <= lastRow; row++) {
            Animal animal = Instantiate(_animalPrefab).GetComponent<Animal>();
            animal.Initialize(farmer, field, field.Tiles[farmer.TargetTileCol, row]);
        }
    }
}
