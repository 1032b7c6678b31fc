/// <summary>
/// Names the four things an animal can do: move, attack, eat, exit.
/// </summary>
public enum AnimalAction
{
    Move, Attack, Eat, Exit
}
