using System;
using TorvoZa.Utils;

namespace TorvoZa.Game.Character
{
    /// <summary>The characters of a map.</summary>
    public class CharacterCollection<T> : SecureCollection<T>
    {
        /// <summary>Calls Action for each character; with IgnoreErrors, one that throws does not stop the rest.</summary>
        public void CharacterAction(Action<T> Action, bool IgnoreErrors)
        {
            foreach (T Character in this)
            {
                try
                {
                    Action(Character);
                }
                catch (Exception) when (IgnoreErrors)
                {
                }
            }
        }
    }
}
