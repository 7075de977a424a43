// Stands in for the JTool2019 library: finds the window that holds an element.
namespace System.Windows
{
    public static class DependencyObjectExtension
    {
        /// <summary>The window that holds the element, for a dialog's Owner; null when it is in none.</summary>
        public static Window GetParentWindow(this DependencyObject element)
        {
            return Window.GetWindow(element);
        }
    }
}
