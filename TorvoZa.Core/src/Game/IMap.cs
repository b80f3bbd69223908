namespace TorvoZa.Game
{
    /// <summary>A running map of a world.</summary>
    public interface IMap
    {
    }
}
