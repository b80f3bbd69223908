/*
 * World states, stored as one byte each, with OffLine as 0.
 */
namespace TorvoZa.Game.Server.World
{
    public enum WorldServerState : byte
    {
        OffLine,
        Work_In_Progress,
        Empty,
        Good,
        Heavy_Loaded,
        Full,
        Down,
        New,
    }
}
