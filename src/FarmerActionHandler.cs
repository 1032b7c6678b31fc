/// <summary>
/// Callback signature receiving a farmer and the action it performs.
/// </summary>
public delegate void FarmerActionHandler(Farmer farmer, FarmerAction action);
