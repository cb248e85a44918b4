using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace VmWrapperExpress.DomainModel {
   /// <summary>
   /// Class node built by reflection over its public properties.
   /// </summary>
   public class ClassSpecDM : DomainBase {

      public Type ClassType { get; set; }
      public string Namespace { get; set; }
      public List<PropertySpecDM> Properties { get; set; }
      public bool IsSelected { get; set; }

      public ClassSpecDM(Type classType) : base(classType.Name) {
         Initialize(classType);
      }

      #region ToString

      public override string ToString() {
         return Name;
      }

      #endregion

      #region Private methods

      private void Initialize(Type type) {
         ClassType = type;
         Namespace = type.Namespace;

         Properties = new List<PropertySpecDM>();
         // Only public properties are listed, including inherited ones.
         var propertyInfos = type.GetProperties();
         foreach (var pInfo in propertyInfos) {
            // If assembly doesn't contain all other assemblies referred to in public interfaces--
            //  e.g., System.WeakReference--we want to ignore such properties.
            try {
               Properties.Add(new PropertySpecDM(pInfo));
            } catch (FileNotFoundException) {
               // Do nothing; that's the only exception we want to swallow.
            }
         }
      }

      #endregion
   }
}
