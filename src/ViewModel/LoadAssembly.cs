using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Input;
using VmWrapperExpress.DomainModel;
using VmWrapperExpress.Services;
using VmWrapperExpress.Utility;

namespace VmWrapperExpress.ViewModel {
    /// <summary>
    /// Browse command; always executable, since CanExecute returns true.
    /// </summary>
    public class LoadAssembly : ICommand {
        private MainWindowViewModel m_ViewModel;

        public LoadAssembly(MainWindowViewModel viewModel) {
            m_ViewModel = viewModel;
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public event EventHandler CanExecuteChanged {
            // Routing through RequerySuggested lets WPF re-ask CanExecute after input events.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// When the user clicks the Browse button, this method adds the name of the selected
        /// file to our model and loads the list of available classes in on the view.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter) {
            string prompt = "Select Any DLL Containing Domain Classes";
            string openFilter = "Assemblies (*.dll)|*.dll|All files (*.*)|*.*";
            string fileName = CommonDialogs.GetFileToOpen(prompt, openFilter);

            // With no file chosen nothing is loaded and the current assembly stays as it was.
            if (!string.IsNullOrEmpty(fileName)) {
                AssemblyLoader.LoadAssembly(m_ViewModel, fileName);
            }
            else {
                // User cancelled..
            }
        }
    }
}
