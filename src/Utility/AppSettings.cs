/*
 * Captures what is needed to restore a session: the assembly path, the wrapper namespace and the
 * names of the selected namespaces, classes and properties. The data is serialized by hand through
 * ISerializable. Selections are flat strings with a kind prefix, such as "class:Order" or
 * "property:Name", gathered from the assembly spec once, during construction. The deserialization
 * constructor reads the same three keys that GetObjectData writes, so the key names must match in
 * both places.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.Utility {
   [Serializable()]
   public class AppSettings : ISerializable {

      public string AssemblyPath { get; set; }
      public List<string> Selections { get; private set; }
      public string WrapperClassNamespace { get; set; }

      public AppSettings(AssemblySpecDM assemblyDM, string vmNamespace) {
         Initialize(assemblyDM, vmNamespace);
      }

      private void Initialize(AssemblySpecDM assemblyDM, string vmNamespace) {
         Selections = new List<string>();
         AssemblyPath = assemblyDM.FilePath;
         WrapperClassNamespace = vmNamespace;

         // Classes and properties are visited even when their namespace is not selected. Names
         // carry no parent, so two classes that each have a selected property Id both add
         // "property:Id".
         foreach (var namespaceDM in assemblyDM.Namespaces) {
            if (namespaceDM.IsSelected) {
               var nameToSerialize = string.Format("namespace:{0}", namespaceDM.Name);
               Selections.Add(nameToSerialize);
            }

            foreach (var cls in namespaceDM.Classes) {
               if (cls.IsSelected) {
                  var nameToSerialize = string.Format("class:{0}", cls.Name);
                  Selections.Add(nameToSerialize);
               }

               foreach (var prop in cls.Properties) {
                  if (prop.IsSelected) {
                     var nameToSerialize = string.Format("property:{0}", prop.Name);
                     Selections.Add(nameToSerialize);
                  }
               }
            }
         }
      }

      #region Deserialization

      /// <summary>
      /// The formatter calls this constructor through ISerializable. It sets the properties
      /// directly and does not run Initialize.
      /// </summary>
      public AppSettings(SerializationInfo info, StreamingContext ctxt) {
         Deserialize(info);
      }

      private void Deserialize(SerializationInfo info) {
         AssemblyPath = (string)info.GetValue("AssemblyPath", typeof(string));
         Selections = (List<string>)info.GetValue("Selections", typeof(List<string>));
         WrapperClassNamespace = (string)info.GetValue("WrapperClassNamespace", typeof(string));
      }

      #endregion

      #region Serialization

      public void GetObjectData(SerializationInfo info, StreamingContext context) {
         info.AddValue("AssemblyPath", AssemblyPath);
         info.AddValue("Selections", Selections);
         info.AddValue("WrapperClassNamespace", WrapperClassNamespace);
      }

      #endregion

   }
}
