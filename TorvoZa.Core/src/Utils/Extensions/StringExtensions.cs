namespace TorvoZa.Utils.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Joins the words with single spaces.</summary>
        public static string ToString(string[] Words) => string.Join(" ", Words);
    }
}
