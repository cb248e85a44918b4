/*
 * Abstract base that holds a settable Name for the domain spec types; ToString returns that name.
 */
namespace VmWrapperExpress.DomainModel {
   public abstract class DomainBase {

      public string Name { get; set; }

      #region Constructors

      public DomainBase(string name) {
         Name = name;
      }

      #endregion

      #region ToString

      public override string ToString() {
         return Name;
      }

      #endregion
   }
}
