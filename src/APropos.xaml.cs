using System.Reflection;
using System.Windows;

namespace Basket2
{
    /// <summary>
    /// Fenêtre « À propos » : nom du programme et version de son assembly.
    /// </summary>
    public partial class APropos : Window
    {
        public APropos()
        {
            InitializeComponent();
            TexteVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
