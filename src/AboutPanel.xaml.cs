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
			title.Content = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyTitleAttribute>().Title;
			version.Content = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
			author.Content = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyCompanyAttribute>().Company;
			copyright.Content = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyCopyrightAttribute>().Copyright;
		}

		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Hidden keeps the panel's layout space; showing it again means setting Visibility
			// back to Visible.
			this.Visibility = System.Windows.Visibility.Hidden;
		}

		private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			System.Diagnostics.Process.Start("https://www.player-home.example");
		}
	}
}
