/*
 * Runs a match. Start loads the field, prefabs and both farmers and subscribes to their events,
 * then Update counts down the 150-second clock and spawns crops until time runs out or a farmer's
 * money reaches the cap. Direction events move a farmer and pick up items. Action events come in
 * two passes: first a contextual action is chosen for the Action button, later its effect is
 * applied when the farmer raises it again. Crops leave through OnCropRemovedEvent.
 */
using DG.Tweening;
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameplaySceneDirector : SceneDirector {
    private const float GAME_TIME = 150f;

    private const float MIN_CROP_TIME = 2f;
    private const float MAX_CROP_TIME = 9f;
    private const int MAX_NUM_CROPS = 8;

    private GameplayState _state;
    [SerializeField]
    private Field _field;
    [SerializeField]
    private GameHud _hud;
    public float GameTimer { get; private set; }
    private List<Farmer> Farmers;

    // Crops
    private List<Crop> _crops;
    private GameObject _cropPrefab;
    private float _cropSpawnTimer;

    // Lost and Found Articles
    private List<GameObject> _itemPrefabs;

	void Start () {
        GameManagers.Instance.SoundManager.PlayUniqueSound("Music/bgm_game", 1f, true);

        // Game States
        GameTimer = GAME_TIME;
        _state = GameplayState.Active;

        // Field Grid
        if (_field == null) {
            _field = GameObject.Find("Field")?.GetComponent<Field>();
        }
        _field.Initialize();

        // Crop Spawner
        _crops = new List<Crop>();
        _cropPrefab = (GameObject)Resources.Load("Prefabs/Items/Crop");
        _cropSpawnTimer = 1f;

        // Items
        _itemPrefabs = new List<GameObject> {
            (GameObject)Resources.Load("Prefabs/Items/HouseKey"),
            (GameObject)Resources.Load("Prefabs/Items/Wallet"),
            (GameObject)Resources.Load("Prefabs/Items/CellPhone"),
            (GameObject)Resources.Load("Prefabs/Items/WeddingRing"),
            (GameObject)Resources.Load("Prefabs/Items/GoldBar")
        };

        // Instantiate players
        Farmers = new List<Farmer>();
        PlayerData[] playerData = GameManagers.Instance.DataManager.PlayerData;
        string[] characterSelections = GameManagers.Instance.DataManager.CharacterSelections;
        // With no selection stored, the two players get the default classes in slots 0 and 5.
        if (characterSelections[0] == null) {
            characterSelections[0] = GameProperties.CHARACTER_CLASS_NAMES[0];
            characterSelections[1] = GameProperties.CHARACTER_CLASS_NAMES[5];
        }
        for (int i = 0; i < playerData.Length; i++) {
            GameObject farmerPrefab = (GameObject)Resources.Load($"Prefabs/Farmers/{characterSelections[i]}Farmer");
            Farmer farmer = Instantiate(farmerPrefab).GetComponent<Farmer>();
            // Player 0 starts on the left grass at [0,2], every other index on the right grass at
            // [6,2].
            FieldTile startTile = i == 0 ? _field.LeftStartTile : _field.RightStartTile;
            startTile.AddOccupant(farmer);
            farmer.Initialize(i, playerData[i], characterSelections[i], startTile);
            farmer.DirectionPressedEvent += OnFarmerDirectionPressed;
            farmer.ActionPressedEvent += OnFarmerActionPressed;
            farmer.MoneyChangedEvent += OnMoneyChanged;
            Farmers.Add(farmer);
        }

        // Pass the farmers to the heads-up display
        _hud.Initialize(Farmers);
    }
	
	void Update () {
		switch(_state) {
            case GameplayState.Active:
                GameTimer -= Time.deltaTime;
                _hud.UpdateTimer(GameTimer);
                if(GameTimer <= 0f) {
                    ShowGameOver();
                } else {
                    CheckCropSpawner();
                }
                break;
            case GameplayState.Over:
                // Once the game is over, the timer and crop spawner stop and only a start press
                // acts, opening the credits.
                if (CheckStartPressed()) {
                    SceneHelper.OpenScene("CreditsScene");
                }
                break;
        }
	}

    private void OnFarmerDirectionPressed(Farmer farmer, Direction direction) {
        FieldTile currTile = farmer.Tile;

        switch (direction) {
            case Direction.Up:
                AttemptOccupantMove(farmer, currTile, 0, 1);
                // Pick-ups are checked on the farmer's tile after the attempt, so a blocked move
                // still collects from the tile it stays on.
                CollectPickUpItems(farmer);
                break;
            case Direction.Down:
                AttemptOccupantMove(farmer, currTile, 0, -1);
                CollectPickUpItems(farmer);
                // Only Down delivers: the lost-and-found tile is in row 0, so it is reached by
                // moving down, and pressing Down there again delivers as well.
                DeliverLostAndFoundItems(farmer);
                break;
            case Direction.Left:
                AttemptOccupantMove(farmer, currTile, -1, 0);
                CollectPickUpItems(farmer);
                break;
            case Direction.Right:
                AttemptOccupantMove(farmer, currTile, 1, 0);
                CollectPickUpItems(farmer);
                break;
        }
    }

    private void AttemptOccupantMove(IOccupant occupant, FieldTile currTile, int deltaCol, int deltaRow) {
        int targetCol = currTile.Col + deltaCol;
        int targetRow = currTile.Row + deltaRow;

        bool isOutOfBounds = targetCol < 0 || targetCol >= Field.NUM_COLS || targetRow < 0 || targetRow >= Field.NUM_ROWS;
        if (!isOutOfBounds) {
            FieldTile targetTile = _field.Tiles[targetCol, targetRow];
            // A move needs an in-bounds, unoccupied tile of a type the occupant may enter;
            // otherwise nothing changes and no sound plays.
            if (!targetTile.IsOccupied && occupant.EligibleTileTypes.Contains(targetTile.Type)) {
                // Position goes through the occupant's setter, so a farmer gets its side offset
                // added; the old tile is cleared only after the new one holds the occupant.
                occupant.Tile = targetTile;
                occupant.Position = new Vector3(targetTile.XPos, 0f, targetTile.ZPos);
                targetTile.AddOccupant(occupant);
                currTile.RemoveOccupant(occupant);
                GameManagers.Instance.SoundManager.PlaySound($"SFX/sfx_farmer_move_{Random.Range(1, 5)}", 1f);
            }
        }
    }

    private void CollectPickUpItems(Farmer farmer) {
        FieldTile currTile = farmer.Tile;
        if (currTile.HasPickUpItem) {
            currTile.Item.Collect(farmer);
        }
    }

    private void DeliverLostAndFoundItems(Farmer farmer) {
        FieldTile currTile = farmer.Tile;
        if (currTile == _field.LostAndFoundTile) {
            farmer.DeliverLostAndFoundItems();
        }
    }

    private void OnFarmerActionPressed(Farmer farmer, FarmerAction action) {
        // The target column stays on the grid because eligible tiles keep player 0 within columns
        // 0-4 and player 1 within 2-6.
        FieldTile targetTile = _field.Tiles[farmer.TargetTileCol, farmer.Tile.Row];
        switch(action) {
            // First pass for the Action button, choosing what the press means. A farmer on the
            // target is attacked; a crop gets water, fertilizer, harvest or removal by its phase;
            // bare soil is searched; any other tile gets an attack swing.
            case FarmerAction.Action:
                bool isOccupantFarmer = targetTile.IsOccupied && targetTile.GetOccupantByType(EntityType.Farmer) != null;
                bool isOccupantCrop = targetTile.HasCrop;
                bool isSoil = targetTile.Type == FieldTileType.Soil;
                if (isOccupantFarmer) {
                    farmer.PlayAnimationFromContextualAction(FarmerAction.Attack);
                } else if(isOccupantCrop) {
                    Crop crop = targetTile.Crop;
                    switch(crop.Phase) {
                        case CropPhase.Sprouting:
                            farmer.PlayAnimationFromContextualAction(FarmerAction.Water);
                            break;
                        case CropPhase.Budding:
                            farmer.PlayAnimationFromContextualAction(FarmerAction.Fertilize);
                            break;
                        case CropPhase.Ripening:
                            farmer.PlayAnimationFromContextualAction(FarmerAction.Harvest);
                            break;
                        case CropPhase.Wilting:
                            farmer.PlayAnimationFromContextualAction(FarmerAction.Remove);
                            break;
                        // A crop already Collecting or Eating gets no action, so the press is
                        // dropped and the farmer stays Idle.
                        default:
                            break;
                    }
                } else if (isSoil) { // Searching for items
                    farmer.PlayAnimationFromContextualAction(FarmerAction.Search);
                } else {
                    farmer.PlayAnimationFromContextualAction(FarmerAction.Attack);
                }
                break;
            // The cases from here on run when the farmer raises its stored action again, so the
            // target tile is read at that moment and may have changed since the press.
            case FarmerAction.Attack:
                if (targetTile.IsOccupied && targetTile.GetOccupantByType(EntityType.Farmer) != null) {
                    Farmer target = targetTile.GetOccupantByType(EntityType.Farmer) as Farmer;
                    target.TakeDamage(1);
                }
                break;
            case FarmerAction.Water:
                if (targetTile.HasCrop) {
                    Crop crop = targetTile.Crop;
                    // Watering adds 3 growth and 6 energy, fertilizing 2 and 3. For example, a
                    // budding crop at 14 that is fertilized reaches 16, which is not past 16, so
                    // it ripens only once time adds more.
                    crop.Grow(Crop.GROWTH_GAIN_FROM_WATERING);
                    farmer.GainEnergy(Farmer.ENERGY_GAIN_FROM_WATERING);
                }
                break;
            case FarmerAction.Fertilize:
                if (targetTile.HasCrop) {
                    Crop crop = targetTile.Crop;
                    crop.Grow(Crop.GROWTH_GAIN_FROM_FERTILIZING);
                    farmer.GainEnergy(Farmer.ENERGY_GAIN_FROM_FERTILIZING);
                }
                break;
            case FarmerAction.Harvest:
                if (targetTile.HasCrop) {
                    Crop crop = targetTile.Crop;
                    // The crop may have changed phase during the animation: a ripe one flies to
                    // the farmer and pays out, while one that wilted meanwhile is removed without
                    // a reward.
                    if (crop.Phase == CropPhase.Ripening) {
                        crop.Collect(farmer.Position);
                        farmer.Collect(crop.Type);
                    } else if(crop.Phase == CropPhase.Wilting) {
                        OnCropRemovedEvent(crop);
                    }
                }
                break;
            case FarmerAction.Remove:
                if (targetTile.HasCrop) {
                    Crop crop = targetTile.Crop;
                    OnCropRemovedEvent(crop);
                    GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_crop_remove");
                }
                break;
            case FarmerAction.Search:
                if(targetTile.Type == FieldTileType.Soil) { // Searching for items
                    float DIFF_CONSTANT = 80f;
                    // The gap is the opponent's money minus this farmer's. By its arguments
                    // Interpolate maps -80 to 0 and 80 to 0.7, so the trailing player is more
                    // likely to find items.
                    float difference = (farmer.PlayerIndex == 0 ? Farmers[1] : Farmers[0]).Money - farmer.Money;
                    float probability = MathUtils.Interpolate(difference, -DIFF_CONSTANT, DIFF_CONSTANT, 0f, 0.7f);
                    if (Random.Range(0f, 1f) < probability) { // Item spawned
                        GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_found_lost_item");
                        GameObject itemObj = Instantiate(DataUtils.GetRandomElement(_itemPrefabs));
                        // The item spawns halfway between the searched tile and the farmer along
                        // x, and is then both collected by that farmer and added to its inventory.
                        itemObj.transform.position = new Vector3(MathUtils.Midpoint(targetTile.XPos, farmer.Position.x), 0f, targetTile.ZPos);
                        Item item = itemObj.GetComponent<Item>();
                        item.Collect(farmer);
                        farmer.FindLostAndFoundItem(item);
                    }
                }
                break;
            case FarmerAction.Special:
                farmer.Special.StartSummon(farmer, _field);
                break;
            case FarmerAction.Super:
                farmer.Super.StartSummon(farmer, _field);
                break;
        }
    }
    
    private void OnMoneyChanged(Farmer farmer, int money) {
        // Reaching 100 money ends the game at once, ahead of the clock.
        if(money >= Farmer.MAX_MONEY) {
            ShowGameOver();
        }
    }

    private void ShowGameOver() {
        _state = GameplayState.Over;
        _hud.ShowVictoryPopup(Farmers[0].Money - Farmers[1].Money);
        GameManagers.Instance.SoundManager.StopSound("Music/bgm_game");
        GameManagers.Instance.SoundManager.PlaySound("Music/fanfare_victory");
    }
    private void CheckCropSpawner() {
        // At 8 crops the timer pauses, and it resumes counting once a crop is removed.
        if (_crops.Count < MAX_NUM_CROPS) {
            _cropSpawnTimer -= Time.deltaTime;
            if (_cropSpawnTimer < 0f) {
                int ind = Random.Range(0, _field.SoilTiles.Count);

                // Starting just after a random index, the loop checks each soil tile once,
                // wrapping around, and plants on the first tile without a crop. If all are taken,
                // the timer stays below zero and the search repeats next frame.
                for (int i = 0; i < _field.SoilTiles.Count; i++) {
                    ind = (ind + 1) % _field.SoilTiles.Count;
                    FieldTile tile = _field.SoilTiles[ind];
                    if (!tile.HasCrop) {
                        Crop crop = Instantiate(_cropPrefab).GetComponent<Crop>();
                        crop.Initialize(tile);
                        crop.CropRemovedEvent += OnCropRemovedEvent;
                        _crops.Add(crop);
                        tile.Crop = crop;
                        // More crops mean a longer wait: by its arguments, 0 crops maps to 2 s and
                        // 8 crops to 9 s.
                        _cropSpawnTimer = MathUtils.Interpolate(_crops.Count, 0, MAX_NUM_CROPS, MIN_CROP_TIME, MAX_CROP_TIME);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Used both by the collect tween's event and directly for wilted or removed crops.
    /// Unsubscribing before destroying stops the crop from calling back, and cutting 2 s off the
    /// timer brings the next spawn sooner.
    /// </summary>
    private void OnCropRemovedEvent(Crop crop) {
        crop.CropRemovedEvent -= OnCropRemovedEvent;
        crop.Destroy();
        _crops.Remove(crop);
        _cropSpawnTimer -= MIN_CROP_TIME;
    }

    private void OnDestroy () {
        for(int i = 0; i < Farmers.Count; i++) {
            Farmers[i].DirectionPressedEvent -= OnFarmerDirectionPressed;
            Farmers[i].ActionPressedEvent -= OnFarmerActionPressed;
            Farmers[i].MoneyChangedEvent -= OnMoneyChanged;
        }
	}
}
