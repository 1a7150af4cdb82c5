using System.Windows;
using Unity;

namespace JaldaVia.Client
{
    public partial class App : Application
    {
        public IUnityContainer Container { get; private set; }
    }
}
