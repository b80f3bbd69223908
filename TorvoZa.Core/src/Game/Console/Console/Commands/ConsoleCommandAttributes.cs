using System;

namespace TorvoZa.Game.Console.Console.Commands
{
    /// <summary>Marks a class whose static [ConsoleCommand] methods the console reader calls.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConsoleCommandCategoryAttribute : Attribute
    {
        public string Name { get; }
        public ConsoleCommandCategoryAttribute(string Name) { this.Name = Name; }
    }

    /// <summary>A console command: a static bool method that takes the words after the command's name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ConsoleCommandAttribute : Attribute
    {
        public string Name { get; }
        public ConsoleCommandAttribute(string Name) { this.Name = Name; }
    }
}
