using System.Windows;
using Autofac;

namespace OneClickUI
{
    /// <summary>
    /// Shows the app's state and its current page.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = App.Container.Resolve<MainViewModel>();
        }
    }
}
