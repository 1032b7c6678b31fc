/// <summary>
/// Callback signature receiving a farmer and the direction tied to it.
/// </summary>
public delegate void FarmerDirectionHandler(Farmer farmer, Direction direction);
