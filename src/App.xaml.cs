/*
 * Handles application startup by creating the main window and a new MainWindowViewModel, and
 * setting the view model as the window's DataContext before showing the window.
 */
using System.Windows;

using VmWrapperExpress.View;
using VmWrapperExpress.ViewModel;

namespace VmWrapperExpress {
   /// <summary>
   /// Interaction logic for App.xaml
   /// </summary>
   public partial class App : Application {

      #region Event handlers

      protected override void OnStartup(StartupEventArgs e) {
         base.OnStartup(e);

         var window = new MainWindow();
         var viewModel = new MainWindowViewModel();
         window.DataContext = viewModel;
         window.Show();
      }

      #endregion
   }
}
