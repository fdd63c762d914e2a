using System.Windows;

namespace Basket2
{
    public partial class App : Application
    {
    }
}
