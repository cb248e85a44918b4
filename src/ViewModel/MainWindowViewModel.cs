using System.Windows.Input;
using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.ViewModel {
    /// <summary>
    /// Root view model; owns the four commands and the loaded assembly state.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase {
        private AssemblySpecVM p_AssemblySpecs;
        private string p_WrapperClassNamespace;

        public MainWindowViewModel() {
            Initialize();
        }

        public AssemblySpecVM AssemblySpecs {
            get { return p_AssemblySpecs; }
            set {
                p_AssemblySpecs = value;
                UpdateDomainObject("AssemblySpecs");

                // This notification ensures that the ListView will be repopulated whenever
                // the AssemblySpecs object is populated with a new DLL.
                FirePropertyChangedEvent("AssemblySpecs");
            }
        }

        public string WrapperClassNamespace {
            get { return p_WrapperClassNamespace; }
            set {
                p_WrapperClassNamespace = value;
                UpdateDomainObject("WrapperClassNamespace");
                FirePropertyChangedEvent("WrapperClassNamespace");
            }
        }

        /// <summary>
        /// Assigned once in Initialize and not replaced afterwards.
        /// </summary>
        public ICommand GenerateWrapperClasses { get; private set; }

        public ICommand LoadAssembly { get; private set; }

        public ICommand OpenSettingsFile { get; set; }

        public ICommand SaveSettingsFile { get; set; }

        // This type is "internal" to avoid being "improperly" used by the View.
        internal AssemblySpecDM DomainObject { get; set; }

        /// <summary>
        /// Each command gets this instance so its Execute can read and replace the loaded assembly.
        /// </summary>
        private void Initialize() {
            GenerateWrapperClasses = new GenerateWrapperClasses(this);
            LoadAssembly = new LoadAssembly(this);
            OpenSettingsFile = new OpenSettingsFile(this);
            SaveSettingsFile = new SaveSettingsFile(this);
        }

        private void UpdateDomainObject(string propertyToUpdate) {
            // DomainObject is null until an assembly has been loaded.
            if (DomainObject == null) {
                // If such is the case, we should have nothing to update anyway..
                return;
            }

            switch (propertyToUpdate) {
                case "AssemblySpecs":
                    break;
                case "WrapperClassNamespace":
                    break;
            }
        }
    }
}
