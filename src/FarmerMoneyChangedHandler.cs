/// <summary>
/// Callback signature receiving a farmer and its money total after a change.
/// </summary>
public delegate void FarmerMoneyChangedHandler(Farmer farmer, int money);
