/*
 * Wraps three Windows Forms dialogs (open file, save file and folder browser) behind static
 * methods. Each method returns the chosen path, or an empty string when the user does not confirm
 * with OK. Each method creates its dialog, shows it modally, reads the result and disposes the
 * dialog before returning, so callers test the result with string.IsNullOrEmpty.
 */
using System;

namespace VmWrapperExpress.Services {
   public static class CommonDialogs {

      public static string GetFileToOpen(string dialogCaption, string fileFilter) {
         var openDialog = new System.Windows.Forms.OpenFileDialog();
         openDialog.Title = dialogCaption;
         // Both file dialogs start in the user's Personal (Documents) folder.
         openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
         openDialog.Filter = fileFilter;
         // FilterIndex is 1-based, so this preselects the first description/pattern pair of
         // fileFilter. For example, "Settings (*.vmwe)|*.vmwe|All files (*.*)|*.*" starts on
         // *.vmwe.
         openDialog.FilterIndex = 1;
         var result = openDialog.ShowDialog();

         var fileSelected = string.Empty;
         if (result == System.Windows.Forms.DialogResult.OK) {
            fileSelected = openDialog.FileName;
         }

         openDialog.Dispose();

         return fileSelected;
      }

      public static string GetFileToSave(string dialogCaption, string fileFilter) {
         var saveDialog = new System.Windows.Forms.SaveFileDialog();
         saveDialog.Title = dialogCaption;
         saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
         saveDialog.Filter = fileFilter;
         saveDialog.FilterIndex = 1;
         var result = saveDialog.ShowDialog();

         var fileSelected = string.Empty;
         if (result == System.Windows.Forms.DialogResult.OK) {
            fileSelected = saveDialog.FileName;
         }

         saveDialog.Dispose();

         return fileSelected;
      }

      /// <summary>
      /// No initial folder is set, so the browser opens at its default root. showNewFolderButton
      /// lets the user create the target folder from inside the dialog.
      /// </summary>
      public static string GetFolderPath(string prompt, bool showNewFolderButton) {
         var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

         var folderPath = string.Empty;
         folderBrowserDialog.Description = prompt;
         folderBrowserDialog.ShowNewFolderButton = showNewFolderButton;
         var result = folderBrowserDialog.ShowDialog();
         if (result == System.Windows.Forms.DialogResult.OK) {
            folderPath = folderBrowserDialog.SelectedPath;
         }

         folderBrowserDialog.Dispose();

         return folderPath;
      }

   }
}
