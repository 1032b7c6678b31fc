/// <summary>
/// States a match can be in: running, paused, or finished.
/// </summary>
public enum GameplayState
{
    Active, Paused, Over
}
