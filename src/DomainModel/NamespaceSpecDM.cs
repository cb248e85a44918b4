/*
 * Domain record for one namespace of a loaded assembly: a name, a selection flag and a list of
 * ClassSpecDM entries. Initialize only creates the empty list, and nothing in this class adds to
 * it.
 */
using System.Collections.Generic;

namespace VmWrapperExpress.DomainModel {
   public class NamespaceSpecDM : DomainBase {

      public List<ClassSpecDM> Classes { get; set; }
      public bool IsSelected { get; set; }

      #region Constructors

      public NamespaceSpecDM(string name) : base(name) {
         Initialize();
      }

      #endregion

      #region ToString

      public override string ToString() {
         return Name;
      }

      #endregion

      #region Private methods

      private void Initialize() {
         Classes = new List<ClassSpecDM>();
      }

      #endregion
   }
}
