using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VmWrapperExpress.Utility {
   /// <summary>
   /// Lets a settings file name only the types that AppSettings writes, so opening a file
   /// cannot create any other type.
   /// </summary>
   public class AppSettingsBinder : SerializationBinder {

      public override Type BindToType(string assemblyName, string typeName) {
         if (typeName == typeof(AppSettings).FullName) {
            return typeof(AppSettings);
         }

         if (typeName == typeof(List<string>).FullName) {
            return typeof(List<string>);
         }

         var message = string.Format("Type '{0}' is not allowed in a settings file.", typeName);
         throw new SerializationException(message);
      }

   }
}
