using System.Windows;

namespace FenbeFen
{
    /// <summary>Starts the frontend: App.xaml opens MainWindow.</summary>
    public partial class App : Application
    {
    }
}
