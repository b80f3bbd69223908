using System;
using TorvoZa.WorldService.Game.Maps;

/// <summary>
/// EventArgs for Events regarding maps
/// </summary>
/// <typeparam name="TMap">Type of Map is expected</typeparam>
public class MapEventArgs<TMap> : EventArgs where TMap : Map
{
    /// <summary>
    /// The Map
    /// </summary>
    public TMap Map { get; }

    /// <summary>
    /// Creates a new Instance of MapEventArgs
    /// </summary>
    public MapEventArgs(TMap Map)
    {
        this.Map = Map;
    }
}
