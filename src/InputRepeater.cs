/// <summary>
/// Turns a held direction into presses: one at once, another after a delay, then one per interval.
/// </summary>
public class InputRepeater {
    /// <summary>
    /// A held direction fires at once, again after 0.4 s, then every 0.15 s.
    /// </summary>
    private const float REPEAT_DELAY = 0.4f;
    private const float REPEAT_INTERVAL = 0.15f;

    private PlayerData _playerData;
    private Direction _heldDirection = Direction.None;
    private float _repeatTimer;

    public event DirectionPressedHandler DirectionPressedEvent;

    public InputRepeater(PlayerData playerData) {
        _playerData = playerData;
    }

    /// <summary>
    /// This is meant to be called once per frame with that frame's time.
    /// </summary>
    public void ProcessDirectionInputs(float deltaTime) {
        Direction direction = _playerData.InputAdaptor.LeftStick;
        // Any change restarts the delay, including a release or a switch to another direction, and
        // a new direction fires at once.
        if (direction != _heldDirection) {
            _heldDirection = direction;
            _repeatTimer = REPEAT_DELAY;
            if (direction != Direction.None) {
                DispatchDirectionPressedEvent(direction);
            }
        } else if (direction != Direction.None) {
            _repeatTimer -= deltaTime;
            if (_repeatTimer < 0f) {
                // Adding the interval back keeps the repeats at 0.15 s on average despite frame
                // overshoot.
                _repeatTimer += REPEAT_INTERVAL;
                DispatchDirectionPressedEvent(direction);
            }
        }
    }

    private void DispatchDirectionPressedEvent(Direction direction) {
        if (DirectionPressedEvent != null) {
            DirectionPressedEvent.Invoke(direction);
        }
    }
}
