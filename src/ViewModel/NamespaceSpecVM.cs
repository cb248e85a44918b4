/*
 * View model over one NamespaceSpecDM. It wraps each domain class in a ClassSpecVM once, during
 * construction, and passes the name and selection flag straight through to the domain object.
 * Selecting or clearing a namespace sets IsSelected on every class, which in turn sets it on every
 * property, so one change marks the whole subtree.
 */
using System.Collections.ObjectModel;

using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.ViewModel {
   public class NamespaceSpecVM : ViewModelBase {

      #region Public Properties

      internal NamespaceSpecDM DomainObject { get; set; }
      public ObservableCollection<ClassSpecVM> Classes { get; private set; }
      public string Name {
         get { return DomainObject.Name; }
         private set {
            DomainObject.Name = value;
            FirePropertyChangedEvent("Name");
         }
      }
      public bool IsSelected {
         get { return DomainObject.IsSelected; }
         set {
            DomainObject.IsSelected = value;
            // Each child's setter raises its own IsSelected change, so views bound anywhere in the
            // subtree are notified.
            SelectChildren(IsSelected);
            FirePropertyChangedEvent("IsSelected");
         }
      }

      #endregion

      #region Constructors

      public NamespaceSpecVM(NamespaceSpecDM domainObject) {
         Initialize(domainObject);
      }

      private void Initialize(NamespaceSpecDM domainObject) {
         DomainObject = domainObject;
         Classes = new ObservableCollection<ClassSpecVM>();
         foreach (var cls in domainObject.Classes) {
            Classes.Add(new ClassSpecVM(cls));
         }
      }

      #endregion

      #region ToString

      public override string ToString() {
         return Name;
      }

      #endregion

      #region Private methods

      private void SelectChildren(bool isSelected) {
         if (Classes == null) { return; }

         foreach (var cls in Classes) {
            cls.IsSelected = isSelected;
         }
      }

      #endregion
   }
}
