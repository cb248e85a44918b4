using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Input;
using VmWrapperExpress.DomainModel;
using VmWrapperExpress.Services;
using VmWrapperExpress.Utility;

namespace VmWrapperExpress.ViewModel {
    /// <summary>
    /// Restores a saved session: reloads the assembly, then reapplies the wrapper namespace and
    /// every saved selection.
    /// </summary>
    public class OpenSettingsFile : ICommand {
        private MainWindowViewModel m_ViewModel;

        public OpenSettingsFile(MainWindowViewModel viewModel) {
            m_ViewModel = viewModel;
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public event EventHandler CanExecuteChanged {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter) {
            string prompt = "Open Setting File";
            string openFilter = "VM Wrapper Express settings files (*.vmwe)|*.vmwe|All files (*.*)|*.*";
            string fileName = CommonDialogs.GetFileToOpen(prompt, openFilter);

            if (!string.IsNullOrEmpty(fileName)) {
                // Retrieve the settings and selections from the file on disk.
                AppSettings settings;
                // FileMode.Open throws if the file is missing; the stream is closed before the
                // assembly loads.
                using (Stream openFileStream = File.Open(fileName, FileMode.Open)) {
                    var binaryFormatter = new BinaryFormatter();
                    // The binder decides which type each serialized type name resolves to during
                    // deserialization.
                    binaryFormatter.Binder = new AppSettingsBinder();
                    // Throws InvalidCastException when the file's root object is not AppSettings.
                    settings = (AppSettings)binaryFormatter.Deserialize(openFileStream);
                }

                // Load the assembly into memory, creating a graph of spec objects from it.
                AssemblyLoader.LoadAssembly(m_ViewModel, settings.AssemblyPath);
                // Read only after the load call, so it is the tree just built from the saved path.
                AssemblySpecDM assemblySpecDM = m_ViewModel.DomainObject; // A domain model representation of all an assembly's data.
                // Going through the property raises change notification for the bound field.
                m_ViewModel.WrapperClassNamespace = settings.WrapperClassNamespace;
                string key;

                // Iterate through the object tree, setting the various selections upon each spec.
                foreach (NamespaceSpecDM namespaceSpecDM in assemblySpecDM.Namespaces) {
                    key = string.Format("namespace:{0}", namespaceSpecDM.Name);
                    // Any item whose key is absent ends up unselected, replacing whatever was
                    // selected before.
                    namespaceSpecDM.IsSelected = settings.Selections.Contains(key);

                    // Traverse the object tree downward, setting the selections along the way.
                    foreach (var classSpecDM in namespaceSpecDM.Classes) {
                        // Keys hold only the simple name, so equally named classes in different
                        // namespaces share one saved selection.
                        key = string.Format("class:{0}", classSpecDM.Name);
                        classSpecDM.IsSelected = settings.Selections.Contains(key);

                        foreach (var propertySpecDM in classSpecDM.Properties) {
                            // Likewise, "property:Id" is shared by every class that has an Id
                            // property.
                            key = string.Format("property:{0}", propertySpecDM.Name);
                            propertySpecDM.IsSelected = settings.Selections.Contains(key);
                        }
                    }
                }
            }
            else { 
                // User cancelled..
            }
        }
    }
}
