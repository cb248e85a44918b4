using System;
using System.IO;
using System.Windows.Input;
using VmWrapperExpress.DomainModel;
using VmWrapperExpress.Services;

namespace VmWrapperExpress.ViewModel {
    public class GenerateWrapperClasses : ICommand {
        private MainWindowViewModel m_ViewModel;

        public GenerateWrapperClasses(MainWindowViewModel viewModel) {
            m_ViewModel = viewModel;
        }

        public bool CanExecute(object parameter) {
            return m_ViewModel.AssemblySpecs.HasASelectedClass();
        }

        public event EventHandler CanExecuteChanged {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter) {
            if (Directory.Exists(WrapperClassGenerator.OutputPath) == false) {
                string prompt = "Choose a destination for the generated code files.";
                string outputPath = CommonDialogs.GetPathToSave(prompt);
                if (string.IsNullOrEmpty(outputPath)) {
                    // User cancelled, no code will be generated..
                    return;
                }
                WrapperClassGenerator.OutputPath = outputPath;
            }

            var globalNamespace = m_ViewModel.WrapperClassNamespace;
            AssemblySpecDM assemblySpecDM = m_ViewModel.AssemblySpecs.DomainObject;
            WrapperClassGenerator.InitializeClassGenerator(assemblySpecDM, globalNamespace);
        }
    }
}
