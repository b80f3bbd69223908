/*
 * Attributes that mark static module classes and the static methods ServerMainBase runs when a
 * server starts or loads data. Each of the three module attributes converts its own stage enum to
 * an int in the shared base, and ServerMainBase sorts on that int. It queries one module attribute
 * type at a time, so stages from different enums are never compared with each other.
 */
using System;

namespace TorvoZa.Utils.Core
{
    public enum ServerType
    {
        /// <summary>
        /// ServerMainBase runs a module tagged NONE on every server type as well as its own.
        /// </summary>
        NONE,
        BackEnd,
        WorldServer,
    }

    /// <summary>Stages of <see cref="ServerModuleAttribute"/> modules, loaded in rising order.</summary>
    public enum InitializationStage
    {
        /// <summary>
        /// The value is -2, so these modules sort ahead of any ServerModuleAttribute stage with a
        /// higher value.
        /// </summary>
        HandlerStores = -2,
    }

    /// <summary>Stages of <see cref="GameServerModuleAttribute"/> modules, loaded in rising order.</summary>
    public enum GameInitalStage
    {
        /// <summary>
        /// ServerMainBase sorts ascending, so Session (0) modules run first and Step3 (4) modules
        /// run last.
        /// </summary>
        Session = 0,
        LoginServer = 1,
        Packets = 2,
        Step2 = 3,
        Step3 = 4,
    }

    /// <summary>Stages of <see cref="DataClassModuleAttribute"/> modules, loaded in rising order.</summary>
    public enum DataStage
    {
        Server = 0,
        Content = 1,
    }

    public enum DataLoadType
    {
        ServerStartup,
    }

    public enum RefreshDataType
    {
        Content,
    }

    /// <summary>
    /// AttributeUsage is inherited by the three sealed subclasses, so each of them applies only to
    /// classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class ModuleAttribute : Attribute
    {
        public ServerType ServerType { get; }
        public int Stage { get; }

        /// <summary>
        /// Stage is kept as a plain int so that the sorting code in ServerMainBase can handle all
        /// three enums the same way.
        /// </summary>
        protected ModuleAttribute(ServerType ServerType, int Stage)
        {
            this.ServerType = ServerType;
            this.Stage = Stage;
        }
    }

    public sealed class ServerModuleAttribute : ModuleAttribute
    {
        public ServerModuleAttribute(ServerType ServerType, InitializationStage Stage) : base(ServerType, (int)Stage) { }
    }

    public sealed class GameServerModuleAttribute : ModuleAttribute
    {
        public GameServerModuleAttribute(ServerType ServerType, GameInitalStage Stage) : base(ServerType, (int)Stage) { }
    }

    public sealed class DataClassModuleAttribute : ModuleAttribute
    {
        public DataClassModuleAttribute(ServerType ServerType, DataStage Stage) : base(ServerType, (int)Stage) { }
    }

    /// <summary>
    /// The marked static method is invoked with no arguments; if it returns false, the load stops.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InitializerMethodAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DataMethodAttribute : Attribute
    {
        /// <summary>
        /// ServerMainBase.LoadingDataClass runs only the methods whose Type equals the type it was
        /// given.
        /// </summary>
        public DataLoadType Type { get; }
        public DataMethodAttribute(DataLoadType Type) { this.Type = Type; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RefreshDataMethodAttribute : Attribute
    {
        public RefreshDataType Type { get; }
        public RefreshDataMethodAttribute(RefreshDataType Type) { this.Type = Type; }
    }
}
