/// <summary>
/// Callback signature taking a character selector and the direction it received.
/// </summary>
public delegate void CharacterSelectorDirectionHandler(CharacterSelector charSelector, Direction direction);
