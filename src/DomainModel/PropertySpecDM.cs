/*
 * Describes one reflected property. It turns the runtime type name from Type.ToString into a short
 * C#-style display name and, for single-argument generic enumerables, splits that name into a
 * collection type and an element type. Initialize does all the work once, during construction, by
 * combining GetFriendlyType, GetIsCollection and ParseCollectionProperty, and it stores the
 * results in plain settable properties. Profile joins the friendly type and the name, for example
 * "(int) Count". IsSelected starts false, and IsDomainClassType is not assigned here.
 */
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;

namespace VmWrapperExpress.DomainModel {
   public class PropertySpecDM : DomainBase {

      public string FriendlyCollectionType { get; set; }
      public string FriendlyElementType { get; set; }
      public string FriendlyType { get; set; }
      public string FullCollectionType { get; set; }
      public string FullElementType { get; set; }
      public string FullType { get; set; }
      public bool IsCollection { get; set; }
      public bool IsDomainClassType { get; set; }
      public bool IsSelected { get; set; }
      public string Profile {
         get { return string.Format("({0}) {1}", FriendlyType, Name); }
      }

      #region Constructors

      public PropertySpecDM(PropertyInfo propertyInfo) : base(propertyInfo.Name) {
         Initialize(propertyInfo);
      }

      #endregion

      #region ToString

      public override string ToString() {
         return Profile;
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Matches on text only. "`1[" appears in a reflected one-argument generic name such as
      /// "System.Collections.Generic.List`1[System.String]", and "&lt;" appears in a name already
      /// rewritten by GetFriendlyType. Two-argument names ("`2[") fail the first test.
      /// </summary>
      private bool GetIsCollection(string propertyType) {
         bool collection = false;
         if (propertyType.Contains("`1[")) {
            collection = true;
         } else if (propertyType.Contains("<")) {
            collection = true;
         }

         return collection;
      }

      /// <summary>
      /// Maps the exact full names of common primitives to C# keywords. Any other name, such as
      /// System.Int64 or System.Guid, is returned unchanged.
      /// </summary>
      private string GetCSharpType(string propertyType) {
         var convertedType = propertyType;
         switch (propertyType) {
            case "System.Boolean": convertedType = "bool"; break;
            case "System.Byte": convertedType = "byte"; break;
            case "System.SByte": convertedType = "sbyte"; break;
            case "System.Char": convertedType = "char"; break;
            case "System.Decimal": convertedType = "decimal"; break;
            case "System.Double": convertedType = "double"; break;
            case "System.Single": convertedType = "float"; break;
            case "System.Int32": convertedType = "int"; break;
            case "System.Object": convertedType = "object"; break;
            case "System.String": convertedType = "string"; break;
         }

         return convertedType;
      }

      /// <summary>
      /// For "System.Collections.Generic.List`1[System.String]" the collection branch builds
      /// "System.Collections.Generic.List&lt;System.String&gt;", splits it at '&lt;' into
      /// "System.Collections.Generic.List" and "System.String&gt;", drops the '&gt;', strips
      /// namespaces and returns "List&lt;String&gt;". The element name is not passed through
      /// GetCSharpType, so it stays "String".
      /// </summary>
      private string GetFriendlyType(string propertyType) {
         var typeForDisplay = propertyType;

         var isCollection = GetIsCollection(typeForDisplay);
         if (isCollection) {
            typeForDisplay = typeForDisplay.Replace("`1[", "<");
            typeForDisplay = typeForDisplay.Replace("]", ">");
            var splitChars = new char[] { '<' };
            var typeParts = typeForDisplay.Split(splitChars);
            var collectionType = typeParts[0];
            var elementType = typeParts[1].Replace(">", string.Empty);

            collectionType = StripNamespace(collectionType);
            elementType = StripNamespace(elementType);

            typeForDisplay = string.Format("{0}<{1}>", collectionType, elementType);
         } else {
            // Keyword mapping has to run before stripping because the switch keys are full names:
            // "System.Int32" becomes "int", while "System.Guid" becomes "Guid".
            typeForDisplay = GetCSharpType(typeForDisplay);
            typeForDisplay = StripNamespace(typeForDisplay);
         }

         return typeForDisplay;
      }

      private void Initialize(PropertyInfo propertyInfo) {
         FullType = propertyInfo.PropertyType.ToString();
         FriendlyType = GetFriendlyType(FullType);
         // Tested on FriendlyType, which has already been rewritten to the '<' form, so the "<"
         // branch of GetIsCollection is the one that matches. A single-argument generic that is
         // not enumerable, such as Nullable`1, is not a collection.
         IsCollection = GetIsCollection(FriendlyType) && typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType);
         IsSelected = false;

         if (!IsCollection) {
            FriendlyType = GetFriendlyType(FullType);
         }

         if (IsCollection) {
            string collectionType = string.Empty;
            string elementType = string.Empty;
            // Collection and element names are taken from FullType rather than from the display
            // form, so each part gets its own keyword mapping. For example, List`1[System.Int32]
            // gives FullCollectionType "System.Collections.Generic.List", FullElementType
            // "System.Int32" and FriendlyType "List<int>".
            ParseCollectionProperty(FullType, ref collectionType, ref elementType);
            FullCollectionType = collectionType;
            FullElementType = elementType;

            FriendlyCollectionType = GetFriendlyType(collectionType);
            FriendlyElementType = GetFriendlyType(elementType);
            FriendlyType = string.Format("{0}<{1}>", FriendlyCollectionType, FriendlyElementType);
         }
      }

      /// <summary>
      /// Splits at backticks and uses only the text before the first backtick and the part right
      /// after it. Removing "1[" and "]" from that part leaves the element name, and the two
      /// results are returned through the ref parameters.
      /// </summary>
      private void ParseCollectionProperty(string fullType, ref string collectionType, ref string elementType) {
         var splitChars = new char[] { '`' };
         var typeParts = fullType.Split(splitChars);
         collectionType = typeParts[0];
         typeParts[1] = typeParts[1].Replace("1[", string.Empty);
         elementType = typeParts[1].Replace("]", string.Empty);
      }

      /// <summary>
      /// Drops the namespace of each type name, e.g. "System.String" becomes "String" and
      /// "System.Collections.Generic.Dictionary`2[System.String,System.Int32]" becomes
      /// "Dictionary`2[String,Int32]".
      /// </summary>
      private string StripNamespace(string propertyType) {
         // Removes each run of word characters followed by a dot, so only the last segment of
         // every dotted name remains. A nested-type '+' is not matched, so "System.Outer+Inner"
         // becomes "Outer+Inner".
         var typeNoNamespace = Regex.Replace(propertyType, @"\w+\.", string.Empty);

         return typeNoNamespace;
      }

      #endregion

   }
}
