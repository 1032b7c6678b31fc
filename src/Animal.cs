/*
 * Moves a summoned animal one tile per half second along its row, away from its summoner. Update
 * counts down a timer, and each Step picks a single action in priority order: leave at the field's
 * edge, hurt a rival farmer in the next tile, eat the eatable crop it stands on, or move into the
 * next tile if it is free. An eaten crop is removed on the following step, when the product, if
 * the animal has one, is left on that tile. The animal shares the field's tiles with the farmers
 * through each tile's occupant list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A summoned animal: one action per step as it crosses the field away from its summoner; it eats
/// crops, leaving its product, and hurts the rival farmer it runs into.
/// </summary>
public class Animal : MonoBehaviour, IOccupant {
    private const float STEP_TIME = 0.5f;

    [SerializeField]
    private GameObject _productPrefab;
    private Farmer _summoner;
    private Field _field;
    private int _deltaCol;
    private float _stepTimer;
    private Crop _eatenCrop;

    public EntityType Type { get { return EntityType.Animal; } }
    public FieldTile Tile { get; set; }
    public Vector3 Position {
        get { return this.transform.position; }
        set { this.transform.position = value; }
    }
    public HashSet<FieldTileType> EligibleTileTypes { get; private set; }

    public void Initialize(Farmer summoner, Field field, FieldTile tile) {
        _summoner = summoner;
        _field = field;
        // Player 0's animals move toward higher columns and player 1's toward lower ones.
        _deltaCol = summoner.PlayerIndex == 0 ? 1 : -1;
        _stepTimer = STEP_TIME;
        // Every tile type is eligible.
        EligibleTileTypes = new HashSet<FieldTileType>((FieldTileType[])System.Enum.GetValues(typeof(FieldTileType)));
        Tile = tile;
        Position = new Vector3(tile.XPos, 0f, tile.ZPos);
        tile.AddOccupant(this);
    }

    private void Update() {
        _stepTimer -= Time.deltaTime;
        if (_stepTimer < 0f) {
            // Adding the step time back, rather than resetting, keeps the steps at 0.5 s on
            // average: a timer at -0.05 becomes 0.45.
            _stepTimer += STEP_TIME;
            Step();
        }
    }

    private void Step() {
        // A crop eaten last step leaves play now, and the product takes its place.
        if (_eatenCrop != null) {
            _eatenCrop.DispatchCropRemovedEvent();
            _eatenCrop = null;
            if (_productPrefab != null) {
                Item product = Instantiate(_productPrefab).GetComponent<Item>();
                product.transform.position = Position;
                Tile.Item = product;
            }
        }

        int nextCol = Tile.Col + _deltaCol;
        FieldTile nextTile = null;
        if (nextCol >= 0 && nextCol < Field.NUM_COLS) {
            nextTile = _field.Tiles[nextCol, Tile.Row];
        }
        Farmer rival = nextTile == null ? null : nextTile.GetOccupantByType(EntityType.Farmer) as Farmer;

        AnimalAction action = AnimalAction.Move;
        if (nextTile == null) {
            action = AnimalAction.Exit;
        } else if (rival != null && rival != _summoner) {
            action = AnimalAction.Attack;
        } else if (Tile.HasCrop && Tile.Crop.IsEatable) {
            action = AnimalAction.Eat;
        }

        switch (action) {
            case AnimalAction.Attack:
                rival.TakeDamage(1);
                Exit();
                break;
            case AnimalAction.Exit:
                Exit();
                break;
            case AnimalAction.Eat:
                _eatenCrop = Tile.Crop;
                _eatenCrop.Eat();
                break;
            case AnimalAction.Move:
                // When the next tile is occupied, the animal stays put and tries again on the next
                // step.
                if (!nextTile.IsOccupied) {
                    Tile.RemoveOccupant(this);
                    Tile = nextTile;
                    Position = new Vector3(nextTile.XPos, 0f, nextTile.ZPos);
                    nextTile.AddOccupant(this);
                }
                break;
        }
    }

    private void Exit() {
        Tile.RemoveOccupant(this);
        Destroy(this.gameObject);
    }
}
