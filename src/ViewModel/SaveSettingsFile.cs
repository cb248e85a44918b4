/*
 * Command that saves the current assembly path, wrapper namespace and selections to a .vmwe file
 * chosen by the user. CanExecute checks the same conditions as the generate command: a loaded
 * assembly, a non-empty namespace and a selected class. Execute builds an AppSettings snapshot
 * from the domain model and writes it with BinaryFormatter, so reading the file back needs the
 * same AppSettings type and serialization keys.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Input;

using VmWrapperExpress.DomainModel;
using VmWrapperExpress.Services;
using VmWrapperExpress.Utility;

namespace VmWrapperExpress.ViewModel {
   public class SaveSettingsFile : ICommand {
      private MainWindowViewModel m_ViewModel;

      public SaveSettingsFile(MainWindowViewModel viewModel) {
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

      public event EventHandler CanExecuteChanged {
         add { CommandManager.RequerySuggested += value; }
         remove { CommandManager.RequerySuggested -= value; }
      }

      public void Execute(object parameter) {
         var dialogCaption = "Open Setting File";
         var fileFilter = "VM Wrapper Express settings files (*.vmwe)|*.vmwe|All files (*.*)|*.*";
         // An empty path from a cancelled dialog ends the command without writing anything.
         var filePath = CommonDialogs.GetFileToSave(dialogCaption, fileFilter);

         if (string.IsNullOrEmpty(filePath)) {
            return;
         }

         var settings = new AppSettings(m_ViewModel.DomainObject, m_ViewModel.WrapperClassNamespace);

         // FileMode.Create truncates any existing file.
         using (var stream = File.Open(filePath, FileMode.Create)) {
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, settings);
         }
      }

      #endregion

   }
}
