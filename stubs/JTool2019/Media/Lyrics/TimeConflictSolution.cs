// Stands in for the JTool2019 library: what AdjustTime does about a line that meets another's time.
namespace JTool.Media.Lyrics
{
    public enum TimeConflictSolution
    {
        /// <summary>Nothing: the lines keep their times and their order.</summary>
        None
    }
}
