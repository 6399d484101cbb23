using System.Windows;

namespace DraneLia;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// Points the program at the web service in the ClientURL setting before the first window
    /// opens. In developer mode the Globals.ClientURL setter stores the development address instead.
    /// </summary>
    protected override void OnStartup(StartupEventArgs e)
    {
        Globals.ClientURL = DraneLia.Properties.Settings.Default.ClientURL;
        base.OnStartup(e);
    }
}
