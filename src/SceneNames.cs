/// <summary>
/// Names of the game's four scenes, kept in one place as constants.
/// </summary>
public static class SceneNames
{
    public const string Title = "TitleScene";
    public const string CharacterSelect = "CharacterSelectScene";
    public const string Gameplay = "GameplayScene";
    public const string Credits = "CreditsScene";
}
