// Stands in for the JTool2019 library: string helpers that EvteRix calls.
namespace JTool
{
    public static class StringExtension
    {
        /// <summary>The last <paramref name="length"/> characters, or the whole string when it is shorter.</summary>
        public static string Right(this string s, int length)
        {
            return length >= s.Length ? s : s.Substring(s.Length - length);
        }
    }
}
