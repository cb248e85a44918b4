/*
 * View model over a single PropertySpecDM. It exposes the read-only display Profile and the
 * IsSelected flag with change notification, and it stores the flag on the domain object, where
 * AppSettings reads it.
 */
using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.ViewModel {
   public class PropertySpecVM : ViewModelBase {

      #region Public Properties

      public PropertySpecDM DomainObject { get; set; }

      public bool IsSelected {
         get { return DomainObject.IsSelected; }
         set {
            DomainObject.IsSelected = value;
            FirePropertyChangedEvent("IsSelected");
         }
      }

      public string Profile { get { return DomainObject.Profile; } }
      #endregion

      #region Constructors

      public PropertySpecVM(PropertySpecDM propertySpecsDM) {
         Initialize(propertySpecsDM);
      }

      private void Initialize(PropertySpecDM domainObject) {
         DomainObject = domainObject;
         // Writing the flag back through its own setter stores the same value and only raises
         // IsSelected; no listener can be attached yet during construction.
         IsSelected = domainObject.IsSelected;
      }

      #endregion

      #region ToString

      public override string ToString() {
         return Profile;
      }

      #endregion
   }
}
