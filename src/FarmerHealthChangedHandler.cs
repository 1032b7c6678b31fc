/// <summary>
/// Callback signature receiving a farmer and its health after a change.
/// </summary>
public delegate void FarmerHealthChangedHandler(Farmer farmer, int health);
