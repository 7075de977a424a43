// Stands in for the JTool2019 library: a slider for seek and volume bars.
namespace System.Windows.Controls
{
    /// <summary>A click on the track moves the value there.</summary>
    public class PlayerSlider : Slider
    {
        public PlayerSlider()
        {
            IsMoveToPointEnabled = true;
        }
    }
}
