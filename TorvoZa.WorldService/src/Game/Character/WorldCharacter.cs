using TorvoZa.Networking.Sessions;

namespace TorvoZa.WorldService.Game.Character
{
    /// <summary>A character in the world, reached through its game session.</summary>
    public class WorldCharacter
    {
        public FiestaSession Session { get; set; }
    }
}
