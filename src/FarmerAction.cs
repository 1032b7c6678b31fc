/// <summary>
/// Actions a farmer can perform or undergo, from Idle through Super.
/// </summary>
public enum FarmerAction
{
    Idle, Hurt, Fall, Collect, Action, Search, Water, Fertilize, Harvest, Remove, Attack, Special, Super
}
