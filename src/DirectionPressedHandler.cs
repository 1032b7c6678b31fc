/// <summary>
/// Callback signature that receives only the direction that was pressed.
/// </summary>
public delegate void DirectionPressedHandler(Direction direction);
