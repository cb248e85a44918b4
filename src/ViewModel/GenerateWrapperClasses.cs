/*
 * Command that generates wrapper classes for the main view model's loaded assembly. CanExecute
 * allows it only when an assembly is loaded, a wrapper namespace is entered and at least one class
 * is selected. Execute asks for a target folder, clears the folder after confirmation and passes
 * the domain model to WrapperClassGenerator.
 */
using System;
using System.Windows;
using System.Windows.Input;

using VmWrapperExpress.Services;

namespace VmWrapperExpress.ViewModel {
   public class GenerateWrapperClasses : ICommand {
      private MainWindowViewModel m_ViewModel;

      public GenerateWrapperClasses(MainWindowViewModel viewModel) {
         m_ViewModel = viewModel;
      }

      #region ICommand implementation

      public bool CanExecute(object parameter) {
         if (m_ViewModel.AssemblySpecs == null) {
            return false;
         }

         if (string.IsNullOrEmpty(m_ViewModel.WrapperClassNamespace)) {
            return false;
         }

         if (m_ViewModel.AssemblySpecs == null) {
            return false;
         }

         if (!m_ViewModel.AssemblySpecs.HasASelectedClass()) {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Forwarding to RequerySuggested lets WPF re-evaluate CanExecute after input events without
      /// this class raising the event itself.
      /// </summary>
      public event EventHandler CanExecuteChanged {
         add { CommandManager.RequerySuggested += value; }
         remove { CommandManager.RequerySuggested -= value; }
      }

      public void Execute(object parameter) {
         var prompt = "Select (or create) a folder for the new wrapper classes:";
         var folderPath = CommonDialogs.GetFolderPath(prompt, true);
         // An empty path means the folder dialog was cancelled.
         if (string.IsNullOrEmpty(folderPath)) {
            return;
         }

         // If the folder already has files or subfolders, ask permission to delete them.
         var hasFiles = System.IO.Directory.GetFiles(folderPath).Length > 0;
         var hasFolders = System.IO.Directory.GetDirectories(folderPath).Length > 0;
         if (hasFiles || hasFolders) {
            var selectedDirectory = new System.IO.DirectoryInfo(folderPath);
            var folderName = selectedDirectory.Name;
            var dialogCaption = "Confirm Delete";
            var message = string.Format("Delete all current items in folder '{0}'?", folderName);
            var dialogButtons = MessageBoxButton.YesNo;
            var messageIcon = MessageBoxImage.Question;
            var result = MessageBox.Show(message, dialogCaption, dialogButtons, messageIcon);
            if (result == MessageBoxResult.No) {
               return;
            }

            // Deletes the whole folder recursively and then recreates it empty, so every earlier
            // file and subfolder in it is lost, not only old wrappers.
            selectedDirectory.Delete(true);
            System.IO.Directory.CreateDirectory(folderPath);
         }

         var assemblyModel = m_ViewModel.DomainObject;
         // Exceptions from generation, such as one caused by a missing template, propagate out of
         // Execute, and the completion message is then not shown.
         WrapperClassGenerator.GenerateWrappers(assemblyModel, m_ViewModel.WrapperClassNamespace, folderPath);

         MessageBox.Show("Wrapper classes have been generated!", "Task Complete", MessageBoxButton.OK, MessageBoxImage.Asterisk);
      }

      #endregion

   }
}
