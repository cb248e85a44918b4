/*
 * View model over one ClassSpecDM. It reads and writes the domain object's name and selection flag
 * directly, and wraps each domain property in a PropertySpecVM held in an observable collection
 * built once during construction. Setting IsSelected passes the same value down to every property
 * view model before raising its own change notification.
 */
using System.Collections.ObjectModel;

using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.ViewModel {
   public class ClassSpecVM : ViewModelBase {

      #region Public Properties

      internal ClassSpecDM DomainObject { get; set; }

      public bool IsSelected {
         get { return DomainObject.IsSelected; }
         set {
            DomainObject.IsSelected = value;
            // The value is read back from the domain object after it is stored, so the children
            // receive the value just set, and each child raises its own IsSelected change.
            SelectChildren(IsSelected);
            FirePropertyChangedEvent("IsSelected");
         }
      }
      public string Name {
         get { return DomainObject.Name; }
         private set {
            DomainObject.Name = value;
            FirePropertyChangedEvent("Name");
         }
      }
      public ObservableCollection<PropertySpecVM> Properties { get; private set; }

      #endregion

      #region Constructors

      public ClassSpecVM(ClassSpecDM domainObject) {
         Initialize(domainObject);
      }

      private void Initialize(ClassSpecDM domainObject) {
         DomainObject = domainObject;

         Properties = new ObservableCollection<PropertySpecVM>();
         foreach (var prop in domainObject.Properties) {
            Properties.Add(new PropertySpecVM(prop));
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
         if (Properties == null) { return; }

         foreach (var prop in Properties) {
            prop.IsSelected = isSelected;
         }
      }

      #endregion
   }
}
