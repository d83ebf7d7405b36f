/// <summary>The player's settings by the names the progress panels use.</summary>
public class PlayerSystem
{
    /// <summary>Player.Difficulty levels.</summary>
    public static class DifficultySetting
    {
        public const Player.Difficulty Peaceful = Player.Difficulty.Peaceful;
    }
}
