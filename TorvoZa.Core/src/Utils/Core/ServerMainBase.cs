/*
 * Start-up skeleton for a server process. The subclass constructor records the server type and
 * makes itself InternalInstance. LoadServerModules, LoadingDataClass and LoadGameServerModules
 * each call RunModules with a different pair of attributes: the module attribute picks classes and
 * the method attribute picks static methods. LoadServerModules also starts the console reader, but
 * only after its modules succeed. The console thread maps the first word of each input line to a
 * static command method, case-insensitively. CloseServer ends the whole process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TorvoZa.Game.Console.Console.Commands;
using TorvoZa.Utils.TimeObjects;

namespace TorvoZa.Utils.Core
{
    /// <summary>
    /// Start-up of a server: finds the module classes of its <see cref="ServerType"/> (or NONE) in
    /// the entry assembly and the TorvoZa assemblies, orders them by stage and runs their methods;
    /// the first that fails (returns false or throws) stops the load. Also reads console commands.
    /// </summary>
    public abstract class ServerMainBase
    {
        /// <summary>
        /// Each constructor overwrites it, so the most recently built server is the one exposed.
        /// </summary>
        public static ServerMainBase InternalInstance { get; private set; }

        public ServerType ServerType { get; }
        public bool ServerIsReady { get; set; }
        /// <summary>
        /// Builds a new GameTime from the local clock on every read.
        /// </summary>
        public GameTime CurrentTime => GameTime.Now();

        private Thread ConsoleThread;

        protected ServerMainBase(ServerType ServerType)
        {
            this.ServerType = ServerType;
            InternalInstance = this;
        }

        public static IEnumerable<Assembly> ModuleAssemblies()
        {
            Assembly Entry = Assembly.GetEntryAssembly();
            // Referenced TorvoZa assemblies are loaded by name so that their modules are found
            // before any code touches them. With no entry assembly, this part is empty.
            IEnumerable<Assembly> Referenced = Entry == null ? Enumerable.Empty<Assembly>() :
                Entry.GetReferencedAssemblies().Where(m => m.Name.StartsWith("TorvoZa")).Select(Assembly.Load);
            // An assembly can come from more than one of these sources, so Distinct drops repeats;
            // it is there so one assembly's types are not gathered and run twice.
            return new[] { Entry, typeof(ServerMainBase).Assembly }.Concat(Referenced)
                .Concat(AppDomain.CurrentDomain.GetAssemblies().Where(m => m.GetName().Name.StartsWith("TorvoZa")))
                .Where(m => m != null).Distinct();
        }

        public void WriteConsoleLogo()
        {
            EngineLog.Write(EngineLogLevel.Information, "==== TorvoZa {0} ====", ServerType);
        }

        public bool LoadServerModules()
        {
            // When any server module fails, false is returned and the console is never started.
            if (!RunModules<ServerModuleAttribute, InitializerMethodAttribute>(m => true))
                return false;
            StartConsole();
            return true;
        }

        public bool LoadingDataClass(DataLoadType Type) => RunModules<DataClassModuleAttribute, DataMethodAttribute>(m => m.Type == Type);

        public bool LoadGameServerModules() => RunModules<GameServerModuleAttribute, InitializerMethodAttribute>(m => true);

        private bool RunModules<TModule, TMethod>(Func<TMethod, bool> Select) where TModule : ModuleAttribute where TMethod : Attribute
        {
            var Modules = ModuleAssemblies().SelectMany(m => m.GetTypes())
                .Select(m => new { Type = m, Module = m.GetCustomAttribute<TModule>() })
                .Where(m => m.Module != null && (m.Module.ServerType == ServerType || m.Module.ServerType == ServerType.NONE))
                .OrderBy(m => m.Module.Stage);
            foreach (var Module in Modules)
            {
                // Only static methods are looked at, public or not. GetMethods returns them in no
                // guaranteed order, so two initializers in one class should not depend on each
                // other's order.
                foreach (MethodInfo Method in Module.Type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                {
                    TMethod Attribute = Method.GetCustomAttribute<TMethod>();
                    if (Attribute == null || !Select(Attribute))
                        continue;
                    try
                    {
                        // Only a bool false counts as failure; void methods and methods returning
                        // anything else pass. Example: Foo.Init returning false logs "Foo.Init
                        // failed" and returns false, so later methods and modules are skipped.
                        if (Method.Invoke(null, null) is bool Result && !Result)
                        {
                            EngineLog.Write(EngineLogLevel.Error, "{0}.{1} failed", Module.Type.Name, Method.Name);
                            return false;
                        }
                    }
                    catch (TargetInvocationException Exc)
                    {
                        EngineLog.Write(EngineLogLevel.Error, "{0}.{1} failed: {2}", Module.Type.Name, Method.Name, Exc.InnerException);
                        return false;
                    }
                }
            }
            return true;
        }

        private void StartConsole()
        {
            // A second call does not start a second reader.
            if (ConsoleThread != null)
                return;
            // Commands are the public static methods marked ConsoleCommandAttribute in classes
            // marked ConsoleCommandCategoryAttribute. Names are matched ignoring case, and when
            // two methods share a name only the first found is kept.
            Dictionary<string, MethodInfo> Commands = ModuleAssemblies().SelectMany(m => m.GetTypes())
                .Where(m => m.IsDefined(typeof(ConsoleCommandCategoryAttribute)))
                .SelectMany(m => m.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.IsDefined(typeof(ConsoleCommandAttribute)))
                .GroupBy(m => m.GetCustomAttribute<ConsoleCommandAttribute>().Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(m => m.Key, m => m.First(), StringComparer.OrdinalIgnoreCase);
            ConsoleThread = new Thread(() =>
            {
                string Line;
                // ReadLine returns null when input ends, which ends the loop and the thread.
                while ((Line = System.Console.ReadLine()) != null)
                {
                    // Example: "kick  7 now" splits into ["kick", "7", "now"] because empty
                    // entries are removed; the command then receives ["7", "now"] as its one
                    // string[] argument.
                    string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (Words.Length == 0)
                        continue;
                    if (!Commands.TryGetValue(Words[0], out MethodInfo Command))
                    {
                        CommandLog.Write(CommandLogLevel.Warn, "Unknown command {0}", Words[0]);
                        continue;
                    }
                    try
                    {
                        object Result = Command.Invoke(null, new object[] { Words.Skip(1).ToArray() });
                        // The return value is logged as well, even when it is null or the method
                        // is void.
                        CommandLog.Write(CommandLogLevel.Info, "{0} : {1}", Words[0], Result);
                    }
                    catch (TargetInvocationException Exc)
                    {
                        CommandLog.Write(CommandLogLevel.Error, "{0} failed: {1}", Words[0], Exc.InnerException);
                    }
                }
            }) { IsBackground = false, Name = "Console" };
            ConsoleThread.Start();
        }

        public void CloseServer()
        {
            EngineLog.Write(EngineLogLevel.Information, "Server closed");
            // Environment.Exit ends the process even though foreground threads, such as the
            // console reader, are still running.
            Environment.Exit(0);
        }
    }
}
