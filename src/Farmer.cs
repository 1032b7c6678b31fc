/*
 * Represents one player's farmer: it reads that player's input while idle, tracks health, energy
 * and money, and reaches the scene only through events. Direction presses from the InputRepeater
 * go out as DirectionPressedEvent. For the Action button the listener picks a concrete action and
 * calls PlayAnimationFromContextualAction, and OnAnimationImpact later raises that stored action
 * again so its effect lands during the animation. OnReturnToIdle reopens input. Losing all health
 * starts a respawn countdown in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class Farmer : MonoBehaviour, IOccupant {
    public const int MAX_HEALTH = 3;
    private const float TIME_UNTIL_RESPAWN = 8f;

    public const float MAX_ENERGY = 40f;
    public const float ENERGY_GAIN_FROM_WATERING = 6f;
    public const float ENERGY_GAIN_FROM_FERTILIZING = 3f;

    private const int MAX_NUM_STOCKS = 3;
    /// <summary>
    /// Energy is spent in stocks of 40/3 ≈ 13.33: a special costs one stock, a super all 40.
    /// </summary>
    private const float ENERGY_PER_STOCK = MAX_ENERGY / MAX_NUM_STOCKS;

    public const float MAX_MONEY = 100f;

    // Private Vars
    private PlayerData _playerData;
    private Animator _animator;
    private CollectMoneyMap _collectMoneyMap;
    private List<Item> _itemInventory;
    private float _respawnTimer;
    private FarmerAction _currentAction;
    private InputRepeater _inputRepeater;
    /// <summary>
    /// Added on every Position assignment, so the model stands at a per-player offset from the tile
    /// centre.
    /// </summary>
    private Vector3 _tileOffset;

    [SerializeField]
    public Summon Special;
    [SerializeField]
    public Summon Super;

    // Public Props
    public EntityType Type { get { return EntityType.Farmer; } }
    public string CharClass { get; private set; }
    public int PlayerIndex { get; private set; }
    public bool IsAlive { get; private set; }
    public int Health { get; private set; }
    public float Energy { get; private set; }
    public int Money { get; private set; }
    public HashSet<FieldTileType> EligibleTileTypes { get; private set; }

    public FieldTile Tile { get; set; }
    public Vector3 Position {
        get { return this.transform.position; }
        set { this.transform.position = value + _tileOffset; }
    }
    /// <summary>
    /// The tile acted on is the neighbour the farmer faces: player 0 is turned to 90° and targets
    /// the next column, player 1 is turned to 270° and targets the previous one.
    /// </summary>
    public int TargetTileCol {
        get {
            switch (PlayerIndex) {
                case 0:
                    return Tile.Col + 1;
                case 1:
                    return Tile.Col - 1;
                default:
                    return Tile.Col;
            }
        }
    }

    // Public Events
    public event FarmerDirectionHandler DirectionPressedEvent;
    public event FarmerActionHandler ActionPressedEvent;
    public event FarmerHealthChangedHandler HealthChangedEvent;
    public event FarmerMoneyChangedHandler MoneyChangedEvent;

    public void Initialize(int playerIndex, PlayerData playerData, string charClass, FieldTile fieldTile) {
        this.PlayerIndex = playerIndex;
        this._playerData = playerData;
        this.CharClass = charClass;
        this.Tile = fieldTile;

        IsAlive = true;
        Health = MAX_HEALTH;
        Energy = 0f;

        _animator = GetComponent<Animator>();

        _inputRepeater = new InputRepeater(_playerData);
        _inputRepeater.DirectionPressedEvent += DispatchDirectionPressedEvent;
        
        // Combat/Money Map
        _collectMoneyMap = new CollectMoneyMap(PlayerIndex);
        _itemInventory = new List<Item>();

        // Set position
        this.transform.position = new Vector3(Tile.XPos, 0f, Tile.ZPos);

        // Movement Logic
        EligibleTileTypes = new HashSet<FieldTileType>();
        EligibleTileTypes.Add(FieldTileType.Soil);
        EligibleTileTypes.Add(FieldTileType.LostAndFound);
        switch (PlayerIndex) {
            case 0:
                EligibleTileTypes.Add(FieldTileType.Left_Grass);
                _tileOffset = new Vector3(0.84f, 0f, 0f);
                this.transform.eulerAngles = new Vector3(0f, 90f, 0f);
                break;
            case 1:
                EligibleTileTypes.Add(FieldTileType.Right_Grass);
                _tileOffset = new Vector3(-0.42f, 0f, 0f);
                this.transform.eulerAngles = new Vector3(0f, 270f, 0f);
                break;
        }
    }

    private void Update() {
        // Energy regains one point per second while alive and is clamped to 0..40 here; while
        // down, neither input nor energy runs.
        if (IsAlive) {
            ReadInputs();
            Energy = Mathf.Clamp(Energy + Time.deltaTime, 0f, MAX_ENERGY);
        } else {
            _respawnTimer -= Time.deltaTime;
            // After 8 seconds the farmer is revived in place with full health and Idle state; the
            // health event lets listeners redraw.
            if(_respawnTimer < 0f) {
                _currentAction = FarmerAction.Idle;
                _animator.Play("Idle");
                IsAlive = true;
                Health = MAX_HEALTH;
                DispatchHealthChangedEvent();
            }
        }
    }

    private void ReadInputs() {
        // Any state other than Idle blocks input until OnReturnToIdle or a respawn sets Idle
        // again.
        if (_currentAction == FarmerAction.Idle) {
            _inputRepeater.ProcessDirectionInputs(Time.deltaTime);

            // Down sends the generic Action without changing state, and the listener turns it into
            // a concrete action. Up and Right pay energy and set the state before dispatching, so
            // a press without enough energy does nothing.
            switch (_playerData.InputAdaptor.FaceButton) {
                case Direction.Down:
                    DispatchActionPressedEvent(FarmerAction.Action);
                    break;
                case Direction.Up:
                    if (Energy >= ENERGY_PER_STOCK) {
                        Energy -= ENERGY_PER_STOCK;
                        _currentAction = FarmerAction.Special;
                        _animator.Play("Summon");
                        DispatchActionPressedEvent(_currentAction);
                        GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_summon");
                    }
                    break;
                case Direction.Right:
                    if (Energy >= MAX_ENERGY) {
                        Energy -= MAX_ENERGY;
                        _currentAction = FarmerAction.Super;
                        _animator.Play("Summon");
                        DispatchActionPressedEvent(_currentAction);
                        GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_summon");
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Storing the action is what lets OnAnimationImpact repeat it later; an action with no case
    /// here is stored without an animation or sound.
    /// </summary>
    public void PlayAnimationFromContextualAction(FarmerAction action) {
        _currentAction = action;
        switch (action) {
            case FarmerAction.Search:
                _animator.Play("Search");
                GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_fertilize");
                break;
            case FarmerAction.Water:
                _animator.Play("Water");
                GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_water");
                break;
            case FarmerAction.Fertilize:
                _animator.Play("Fertilize");
                GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_fertilize");
                break;
            case FarmerAction.Harvest:
                _animator.Play("Harvest");
                // Random.Range with ints excludes the upper bound, so this picks one of clips 1 to
                // 4.
                GameManagers.Instance.SoundManager.PlaySound($"SFX/sfx_farmer_harvest_{Random.Range(1, 5)}");
                break;
            case FarmerAction.Remove:
                _animator.Play("Remove");
                GameManagers.Instance.SoundManager.PlaySound($"SFX/sfx_farmer_harvest_{Random.Range(1, 5)}");
                break;
            case FarmerAction.Attack:
                _animator.Play("Attack");
                GameManagers.Instance.SoundManager.PlaySound($"SFX/sfx_farmer_harvest_{Random.Range(1, 5)}");
                break;
        }
    }

    /// <summary>
    /// Raises the stored action a second time, now as its effect, so the scene applies watering,
    /// harvesting and so on at this point rather than on the button press.
    /// </summary>
    private void OnAnimationImpact() {
        DispatchActionPressedEvent(_currentAction);
    }
    private void OnReturnToIdle() {
        _currentAction = FarmerAction.Idle;
    }

    private void DispatchDirectionPressedEvent(Direction direction) {
        if (DirectionPressedEvent != null) {
            DirectionPressedEvent.Invoke(this, direction);
        }
    }

    private void DispatchActionPressedEvent(FarmerAction action) {
        if (ActionPressedEvent != null) {
            ActionPressedEvent.Invoke(this, action);
        }
    }
    private void DispatchHealthChangedEvent() {
        if (HealthChangedEvent != null) {
            HealthChangedEvent.Invoke(this, Health);
        }
    }

    private void DispatchMoneyChangedEvent() {
        if (MoneyChangedEvent != null) {
            MoneyChangedEvent.Invoke(this, Money);
        }
    }

    public void GainHealth(int deltaHealth) {
        _animator.Play("Collect");
        // Healing caps at MAX_HEALTH, e.g. 2 + 3 gives 3.
        Health = Mathf.Min(MAX_HEALTH, Health + deltaHealth);
        DispatchHealthChangedEvent();
    }

    public void GainEnergy(float deltaEnergy) {
        Energy += deltaEnergy;
    }

    public void Collect(CropType cropType) {
        GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_collect");
        _animator.Play("Collect");
        Money += _collectMoneyMap.GetCropReward(cropType);
        DispatchMoneyChangedEvent();
    }

    public void Collect(ItemType itemType) {
        GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_collect");
        _animator.Play("Collect");
        Money += _collectMoneyMap.GetItemReward(itemType);
        DispatchMoneyChangedEvent();
    }

    /// <summary>
    /// The item only joins the inventory; its money is added when DeliverLostAndFoundItems runs.
    /// </summary>
    public void FindLostAndFoundItem(Item item) {
        _animator.Play("Collect");
        _itemInventory.Add(item);
    }

    /// <summary>
    /// With an empty inventory nothing happens. Otherwise each item is delivered with its list
    /// index and its reward added, and a single money event reports the total after the list is
    /// cleared.
    /// </summary>
    public void DeliverLostAndFoundItems() {
        if (_itemInventory.Count > 0) {
            // Collect is not among TakeDamage's cases, so the farmer cannot be hurt while
            // delivering.
            _currentAction = FarmerAction.Collect;
            _animator.Play("Collect");
            GameManagers.Instance.SoundManager.PlaySound("SFX/sfx_farmer_found_lost_item");
            for (int i = 0; i < _itemInventory.Count; i++) {
                _itemInventory[i].Deliver(this, i);
                Money += _collectMoneyMap.GetItemReward(_itemInventory[i].Type);
            }
            _itemInventory.Clear();
            DispatchMoneyChangedEvent();
        }
    }

    public void TakeDamage(int damage) {
        // Damage applies only in the listed states; while Hurt, Fall or Collect it is ignored,
        // which also stops a downed farmer from being hit again.
        switch (_currentAction) {
            case FarmerAction.Idle:
            case FarmerAction.Action:
            case FarmerAction.Search:
            case FarmerAction.Water:
            case FarmerAction.Fertilize:
            case FarmerAction.Harvest:
            case FarmerAction.Remove:
            case FarmerAction.Attack:
            case FarmerAction.Special:
            case FarmerAction.Super:
                Health -= damage;
                // Example: at 1 health a 1-point hit leaves 0, so the farmer falls, is marked dead
                // and the 8-second timer starts.
                if (Health > 0) {
                    GameManagers.Instance.SoundManager.PlaySound($"SFX/sfx_farmer_hurt_{Random.Range(1, 4)}");
                    _currentAction = FarmerAction.Hurt;
                    _animator.Play("Hurt");
                } else {
                    GameManagers.Instance.SoundManager.PlaySound($"SFX/sfx_farmer_fall_{Random.Range(1, 4)}");
                    _currentAction = FarmerAction.Fall;
                    _animator.Play("FallBack");
                    IsAlive = false;
                    _respawnTimer = TIME_UNTIL_RESPAWN;
                }
                DispatchHealthChangedEvent();
                break;
        }
    }

    private void OnDestroy() {
        _inputRepeater.DirectionPressedEvent -= DispatchDirectionPressedEvent;
    }
}
