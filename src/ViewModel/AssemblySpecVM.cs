/*
 * Wraps an assembly's domain spec for the view, exposing its name, one NamespaceSpecVM per domain
 * namespace, and a check for whether any class is selected. The namespace wrappers are built once,
 * during construction.
 */
using System.Collections.ObjectModel;
using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.ViewModel {
    public class AssemblySpecVM : ViewModelBase {
        public AssemblySpecVM(AssemblySpecDM domainObject) {
            Initialize(domainObject);
        }

        internal AssemblySpecDM DomainObject { get; private set; }

        public string Name {
            get { return DomainObject.Name; }
            // The private setter writes straight through to the domain object, then raises change
            // notification for bindings.
            private set {
                DomainObject.Name = value;
                FirePropertyChangedEvent("Name");
            }
        }

        public ObservableCollection<NamespaceSpecVM> Namespaces { get; set; }

        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// Scans each namespace's classes and leaves both loops at the first selected class. It
        /// returns false when there are no namespaces or no classes.
        /// </summary>
        public bool HasASelectedClass() {
            bool hasASelectedClass = false;
            foreach (NamespaceSpecVM namespaceSpecVM in Namespaces) {
                foreach (ClassSpecVM classSpecVM in namespaceSpecVM.Classes) {
                    if (classSpecVM.IsSelected) {
                        hasASelectedClass = true;
                        break;
                    }
                }
                if (hasASelectedClass) {
                    break;
                }
            }
            return hasASelectedClass;
        }

        /// <summary>
        /// Namespaces is filled here in the domain object's order, so namespaces added to the
        /// domain later do not appear.
        /// </summary>
        private void Initialize(AssemblySpecDM domainObject) {
            DomainObject = domainObject;
            Namespaces = new ObservableCollection<NamespaceSpecVM>();
            foreach (NamespaceSpecDM namespaceSpecDM in DomainObject.Namespaces) {
                Namespaces.Add(new NamespaceSpecVM(namespaceSpecDM));
            }
        }
    }
}
