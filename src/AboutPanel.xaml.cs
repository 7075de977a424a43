using System.Reflection;
using System.Windows.Controls;

namespace RalnoBex
{
	/// <summary>
	/// AboutPanel.xaml の相互作用ロジック
	/// </summary>
	public partial class AboutPanel : UserControl
	{
		public AboutPanel()
		{
			this.InitializeComponent();
			// Values come from the entry assembly, the program that was launched.
			title.Content = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;
			version.Content = Assembly.GetEntryAssembly().GetName().Version;
			author.Content = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyCompanyAttribute>().Company;
			copyright.Content = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
		}

		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.Visibility = System.Windows.Visibility.Hidden;
		}

		private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			System.Diagnostics.Process.Start("https://www.player-home.example");
		}
	}
}
