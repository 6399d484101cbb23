using System.Windows;

namespace DraneLia;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
}
