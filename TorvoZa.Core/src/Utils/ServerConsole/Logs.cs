/*
 * Log helpers: each static log class forwards to ConsoleLog with its own source name. ConsoleLog
 * formats the message and prints a line to standard output under a lock. ProgressBar and
 * ConsoleTitleBase write to the console directly.
 */
using System;

namespace TorvoZa.Utils.ServerConsole
{
    /// <summary>
    /// WARNING and Warn are aliases with the same value as Warning, and the enum may print any one
    /// of those names for that value.
    /// </summary>
    public enum EngineLogLevel { Information, Success, Warning, WARNING = Warning, Warn = Warning, Error, Fatal }
    public enum GameLogLevel { Debug, DEBUG = Debug, INFO, Warning, WARNING = Warning, Error, SFatal }
    public enum SocketLogLevel { Debug, Information, MINIMAL, Warning, Error, ERROR = Error }
    public enum DatabaseLogLevel { Debug, Information, Error }
    public enum CommandLogLevel { Info, Warn, Error }

    /// <summary>
    /// Writes one line per message to standard output: time, source, level and the formatted text.
    /// </summary>
    public static class ConsoleLog
    {
        private static readonly object Locker = new object();

        public static void Write(string Source, object Level, string Format, object[] Args)
        {
            // With no arguments, Format is printed as it stands, so braces in plain text are safe.
            // With arguments, string.Format throws FormatException on unmatched braces.
            string Text = Args == null || Args.Length == 0 ? Format : string.Format(Format, Args);
            // Lines written through here from several threads never run into each other.
            lock (Locker)
            {
                System.Console.WriteLine("[{0:HH:mm:ss}] [{1}] [{2}] {3}", DateTime.Now, Source, Level, Text);
            }
        }
    }

    public static class EngineLog
    {
        public static void Write(EngineLogLevel Level, string Format, params object[] Args) => ConsoleLog.Write("Engine", Level, Format, Args);
        public static void WriteConsoleLine(EngineLogLevel Level, string Text) => ConsoleLog.Write("Engine", Level, Text, null);
    }

    public static class GameLog
    {
        public static void Write(GameLogLevel Level, string Format, params object[] Args) => ConsoleLog.Write("Game", Level, Format, Args);
    }

    public static class SocketLog
    {
        public static void Write(SocketLogLevel Level, string Format, params object[] Args) => ConsoleLog.Write("Socket", Level, Format, Args);
    }

    public static class CommandLog
    {
        public static void Write(CommandLogLevel Level, string Format, params object[] Args) => ConsoleLog.Write("Command", Level, Format, Args);
    }

    public static class DatabaseLog
    {
        public static void Write(DatabaseLogLevel Level, string Format, params object[] Args) => ConsoleLog.Write("Database", Level, Format, Args);
        /// <summary>
        /// Only the exception message is logged, at Error level.
        /// </summary>
        public static void Write(Exception Exc, string Text) => ConsoleLog.Write("Database", DatabaseLogLevel.Error, "{0}: {1}", new object[] { Text, Exc.Message });
        /// <summary>
        /// Despite its name, it writes an ordinary Information line.
        /// </summary>
        public static void WriteProgressBar(string Format, params object[] Args) => ConsoleLog.Write("Database", DatabaseLogLevel.Information, Format, Args);
    }

    /// <summary>
    /// Counts the steps of a load and, on a terminal, redraws a bar on each step.
    /// </summary>
    public sealed class ProgressBar : IDisposable
    {
        private readonly int Count;
        private int Done;

        public ProgressBar(int Count)
        {
            this.Count = Count;
        }

        public void Step()
        {
            // Example: with Count 50, Done 10 draws 10*20/50 = 4 '#' characters and "10/50"; the
            // leading \r returns to the start of the line so each step overwrites the last.
            Done++;
            // Nothing is drawn when output is redirected or when Count is 0 or less, which also
            // avoids dividing by zero.
            if (!System.Console.IsOutputRedirected && Count > 0)
                System.Console.Write("\r[{0,-20}] {1}/{2}", new string('#', Done * 20 / Count), Done, Count);
        }

        public void Dispose()
        {
            // Ends the bar's line so the next output starts on a new one; the condition is the
            // same one that allowed drawing.
            if (!System.Console.IsOutputRedirected && Count > 0)
                System.Console.WriteLine();
        }
    }

    /// <summary>
    /// The console window title; a change is also logged, so it shows where output is redirected.
    /// </summary>
    public abstract class ConsoleTitleBase
    {
        private string _Title;

        public string Title
        {
            get => _Title;
            protected set
            {
                // Setting an unchanged title does nothing, so it is not logged again.
                if (value == _Title)
                    return;
                _Title = value;
                // Console.Title is set only when output is not redirected.
                if (!System.Console.IsOutputRedirected)
                    System.Console.Title = value;
                EngineLog.Write(EngineLogLevel.Information, "Title: {0}", value);
            }
        }
    }
}
