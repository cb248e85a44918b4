/*
 * Generates view-model wrapper source files from templates. The static constructor loads the
 * templates once from a Templates folder next to the executing assembly. GenerateWrappers walks
 * every namespace and class of the assembly spec; for each selected class it fills the object and
 * collection wrapper templates by plain $token$ string replacement. It then writes three base
 * classes whether or not any class is selected. Output goes to the ObjectWrappers,
 * CollectionWrappers and BaseClasses subfolders, one .cs file per class, and overwrites files of
 * the same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using VmWrapperExpress.DomainModel;

namespace VmWrapperExpress.Services {
   public static class WrapperClassGenerator {
      /// <summary>
      /// Maps template names read from the files, such as "VM_OBJECT_WRAPPER" or "SIMPLE_PROPERTY",
      /// to template text. The static constructor fills it and later code only reads it.
      /// </summary>
      private static Dictionary<string, string> m_TemplateDictionary;

      /// <summary>
      /// SaveClass uses each member's name verbatim as a subfolder name.
      /// </summary>
      private enum Subfolders {
         ObjectWrappers,
         CollectionWrappers,
         BaseClasses
      }

      #region Constructors

      /// <summary>
      /// Runs before the class is first used. If LoadTemplate throws here, the exception surfaces
      /// as a TypeInitializationException and the class stays unusable for the rest of the process.
      /// </summary>
      static WrapperClassGenerator() {
         InitializeTemplateDictionary();
      }

      #endregion

      /// <summary>
      /// Only the class-level IsSelected flag is checked. Property selections do not filter the
      /// output, because AddProperties emits every property of the class.
      /// </summary>
      public static void GenerateWrappers(AssemblySpecDM assemblyDM, 
                string vmNamespace, string wrapperClassFolderPath) {

         foreach (var namespaceDM in assemblyDM.Namespaces) {
            foreach (var classDM in namespaceDM.Classes) {
               if (classDM.IsSelected) {
                  GenerateObjectWrapper(classDM, vmNamespace, wrapperClassFolderPath);
                  GenerateCollectionWrapper(classDM, vmNamespace, wrapperClassFolderPath);
               }
            }
         }

         // Write these here so they are written when (re)generating code.
         GenerateViewModelBaseClass(vmNamespace, wrapperClassFolderPath);
         GenerateVmObjectBaseClass(vmNamespace, wrapperClassFolderPath);
         GenerateVmCollectionBaseClass(vmNamespace, wrapperClassFolderPath);
      }

      #region Templates

      /// <summary>
      /// The shared tokens are replaced before $properties$ and $property_variables$ are expanded.
      /// Any such token inside an inserted property block is therefore left as written. For class
      /// Order, the output file is ObjectWrappers\OrderVM.cs.
      /// </summary>
      private static void GenerateObjectWrapper(ClassSpecDM classDM, string vmNamespace, string folderPath) {
         var domainNamespace = classDM.Namespace;
         var newVmClass = m_TemplateDictionary["VM_OBJECT_WRAPPER"];
         MakeSimpleReplacements(ref newVmClass, domainNamespace, vmNamespace, classDM.Name);
         AddProperties(ref newVmClass, classDM);
         AddPropertyVariables(ref newVmClass, classDM);

         var className = string.Format("{0}VM", classDM.Name);
         SaveClass(className, Subfolders.ObjectWrappers, folderPath, newVmClass);
      }

      private static void GenerateCollectionWrapper(ClassSpecDM classDM, string vmNamespace, string folderPath) {
         var domainNamespace = classDM.Namespace;
         var newVmClass = m_TemplateDictionary["VM_COLLECTION_WRAPPER"];
         MakeSimpleReplacements(ref newVmClass, domainNamespace, vmNamespace, classDM.Name);

         // A plain "s" is appended: Order gives OrdersVM, and Address gives AddresssVM.
         var className = string.Format("{0}sVM", classDM.Name);
         SaveClass(className, Subfolders.CollectionWrappers, folderPath, newVmClass);
      }

      private static void GenerateViewModelBaseClass(string vmNamespace, string folderPath) {
         var templateName = "VIEW_MODEL_BASE";
         var newVmClass = m_TemplateDictionary[templateName];
         if (newVmClass == null) {
            var message = string.Format("Template '{0}' not found in templates dictionary.", templateName);
            throw new ArgumentException(message);
         }
         // Only $namespace$ is replaced in the base class templates.
         newVmClass = newVmClass.Replace("$namespace$", vmNamespace);

         var className = "ViewModelBase";
         SaveClass(className, Subfolders.BaseClasses, folderPath, newVmClass);
      }

      private static void GenerateVmObjectBaseClass(string vmNamespace, string folderPath) {
         var templateName = "VM_WRAPPER_BASE";
         var newVmClass = m_TemplateDictionary[templateName];
         if (newVmClass == null) {
            var message = string.Format("Template '{0}' not found in templates dictionary.", templateName);
            throw new ArgumentException(message);
         }
         newVmClass = newVmClass.Replace("$namespace$", vmNamespace);

         var className = "VmObjectBase";
         SaveClass(className, Subfolders.BaseClasses, folderPath, newVmClass);
      }

      private static void GenerateVmCollectionBaseClass(string vmNamespace, string folderPath) {
         var templateName = "VM_COLLECTION_BASE";
         var newVmClass = m_TemplateDictionary[templateName];
         if (newVmClass == null) {
            var message = string.Format("Template '{0}' not found in templates dictionary.", templateName);
            throw new ArgumentException(message);
         }
         newVmClass = newVmClass.Replace("$namespace$", vmNamespace);

         var className = "VmCollectionBase";
         SaveClass(className, Subfolders.BaseClasses, folderPath, newVmClass);
      }

      /// <summary>
      /// Picks one of three templates for each property. Collections fill $domain_class_name$ with
      /// the element's friendly type, while domain-typed and plain properties fill
      /// $view_model_property_type$ from GetViewModelPropertyType. Each block is followed by CRLF,
      /// and the joined text is trimmed so no blank lines remain at its ends. A class with no
      /// properties replaces $properties$ with an empty string.
      /// </summary>
      private static void AddProperties(ref string newVmClass, ClassSpecDM classDM) {
         var properties = new StringBuilder();
         foreach (var propertyDM in classDM.Properties) {
            string template;
            var vmType = GetViewModelPropertyType(propertyDM);
            if (propertyDM.IsCollection) {
               template = m_TemplateDictionary["COLLECTION_PROPERTY"];
               template = template.Replace("$domain_class_name$", propertyDM.FriendlyElementType);
               template = template.Replace("$property_name$", propertyDM.Name);
            } else if (propertyDM.IsDomainClassType) {
               template = m_TemplateDictionary["SIMPLE_PROPERTY_DOMAIN_TYPE"];
               template = template.Replace("$view_model_property_type$", vmType);
               template = template.Replace("$property_name$", propertyDM.Name);
            } else {
               template = m_TemplateDictionary["SIMPLE_PROPERTY"];
               template = template.Replace("$view_model_property_type$", vmType);
               template = template.Replace("$property_name$", propertyDM.Name);
            }

            properties.Append(template);
            properties.Append("\r\n");
         }

         var cleanProperties = properties.ToString();
         cleanProperties = cleanProperties.Trim();
         newVmClass = newVmClass.Replace("$properties$", cleanProperties);
      }

      /// <summary>
      /// Emits one PROPERTY_VARIABLE block per collection property. For example, a
      /// List&lt;Order&gt; property named Orders fills in Orders and Order. If there are no
      /// collection properties, the flag stays true and a placeholder comment is written instead,
      /// so $property_variables$ never becomes empty.
      /// </summary>
      private static void AddPropertyVariables(ref string newVmClass, ClassSpecDM classDM) {
         var propertyVariables = new StringBuilder();
         var atLeastOneSimpleProperty = true;
         foreach (var propertyDM in classDM.Properties) {
            if (propertyDM.IsCollection) {
               atLeastOneSimpleProperty = false;
               var template = m_TemplateDictionary["PROPERTY_VARIABLE"];
               template = template.Replace("$property_name$", propertyDM.Name);
               template = template.Replace("$domain_class_name$", propertyDM.FriendlyElementType);
               propertyVariables.Append(template);
            }
         }

         if (atLeastOneSimpleProperty) {
            propertyVariables.Append("/* No property variables in this class. */");
         }

         var cleanPropertyVariables = propertyVariables.ToString();
         cleanPropertyVariables = cleanPropertyVariables.Trim();
         newVmClass = newVmClass.Replace("$property_variables$", cleanPropertyVariables);
      }

      /// <summary>
      /// Fills the three tokens shared by the wrapper templates; string.Replace replaces every
      /// occurrence of each token.
      /// </summary>
      private static void MakeSimpleReplacements(ref string newVmClass, string domainNamespace, string vmNamespace, string domainClassName) {
         newVmClass = newVmClass.Replace("$domain_namespace$", domainNamespace);
         newVmClass = newVmClass.Replace("$namespace$", vmNamespace);
         newVmClass = newVmClass.Replace("$domain_class_name$", domainClassName);
      }

      /// <summary>
      /// Joins paths with a literal backslash and creates the subfolder if needed. For example,
      /// folder "C:\Out", subfolder ObjectWrappers and class OrderVM give
      /// "C:\Out\ObjectWrappers\OrderVM.cs".
      /// </summary>
      private static void SaveClass(string className, Subfolders subfolder, string folderPath, string classToSave) {
         var targetFolderPath = string.Format(@"{0}\{1}", folderPath, subfolder);
         if (!Directory.Exists(targetFolderPath)) {
            Directory.CreateDirectory(targetFolderPath);
         }

         var classFilePath = string.Format(@"{0}\{1}\{2}.cs", folderPath, subfolder, className);
         // StreamWriter opened on a path creates the file or overwrites an existing one, and
         // disposing it flushes and closes the file.
         using (var writer = new StreamWriter(classFilePath)) {
            writer.Write(classToSave);
         }
      }

      /// <summary>
      /// For domain types the type name gets a VM suffix in place of any DM suffix. Example:
      /// "OrderDM" becomes "OrderVM", and "Order" becomes "OrderVM".
      /// </summary>
      private static string GetViewModelPropertyType(PropertySpecDM propertyDM) {
         // Collections resolve to their element type, so a domain-typed List<OrderDM> property
         // gives "OrderVM".
         var viewModelProperty = propertyDM.IsCollection ? propertyDM.FriendlyElementType : propertyDM.FriendlyType;
         if (propertyDM.IsDomainClassType) {
            if (viewModelProperty.EndsWith("DM")) {
               // I know this is hacky, but for now I don't want to have to pass in the class 
               //  instance everywhere just to retrieve class type.
               var charactersToTrim = viewModelProperty.Length - 2;
               // Removing from index Length - 2 drops the last two characters: "OrderDM" has
               // length 7, so Remove(5) leaves "Order".
               viewModelProperty = viewModelProperty.Remove(charactersToTrim);
            }
            viewModelProperty = string.Format("{0}VM", viewModelProperty);
         }

         return viewModelProperty;
      }

      /// <summary>
      /// The templates are found next to the running assembly file, not in the current working
      /// directory. All five template files must exist, or LoadTemplate throws.
      /// </summary>
      private static void InitializeTemplateDictionary() {
         // Get path to main application directory.
         var appFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
         var templateDirectory = string.Format(@"{0}\Templates", appFolderPath);

         m_TemplateDictionary = new Dictionary<string, string>();

         // Add code templates to the dictionary.
         LoadTemplate("ObjectWrapper.cs.template", templateDirectory);
         LoadTemplate("CollectionWrapper.cs.template", templateDirectory);
         LoadTemplate("ViewModelBase.cs.template", templateDirectory);
         LoadTemplate("VmObjectBase.cs.template", templateDirectory);
         LoadTemplate("VmCollectionBase.cs.template", templateDirectory);
      }

      /// <summary>
      /// A template file is a series of name/body pairs separated by lines that start with "##".
      /// For example, the lines "## a", "SIMPLE_PROPERTY", "## b", "body" become
      /// "~\r\nSIMPLE_PROPERTY\r\n~\r\nbody\r\n", which splits into the name "SIMPLE_PROPERTY" and
      /// the body "body\r\n". Template text must not contain '~'. Any text before the first "##"
      /// line becomes an extra leading entry that shifts the pairing, and an odd entry count makes
      /// index i + 1 go out of range.
      /// </summary>
      private static void LoadTemplate(string templateName, string templateDirectory) {
         var templateFilePath = string.Format(@"{0}\{1}", templateDirectory, templateName);
         if (!File.Exists(templateFilePath)) {
            var message = string.Format("File path provided for {0} is invalid.", templateName);
            throw new ArgumentException(message);
         }

         // Get the contents of the file.
         string line;
         var contents = new StringBuilder();
         using (var reader = new StreamReader(templateFilePath)) {
            while ((line = reader.ReadLine()) != null) {
               // If any comment lines exist in the template file, 
               //  convert them to the internal code expected.
               if (line.StartsWith("##")) {
                  // Only the first two characters are tested; the rest of a "##" line is
                  // discarded.
                  line = "~";
               }

               // ReadLine strips line endings, so CRLF is added back. Remove(0, 2) below relies on
               // every body starting with the CRLF that ended its separator line.
               line += "\r\n";
               contents.Append(line);
            }
         }

         // Parse the template.
         var fullContents = contents.ToString();
         var splitChars = new char[] { '~' };
         var templateEntries = fullContents.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
         for (var i = 0; i < templateEntries.Length; i += 2) {
            // Every CRLF is removed from a name, so a name spanning several lines becomes those
            // lines joined together.
            templateEntries[i] = templateEntries[i].Replace("\r\n", string.Empty);
            templateEntries[i + 1] = templateEntries[i + 1].Remove(0, 2);
         }

         // Put each template into a name/value pair, and add to the dictionary.
         for (var i = 0; i < templateEntries.Length; i += 2) {
            var tokenName = templateEntries[i];
            var tokenValue = templateEntries[i + 1];
            // Add throws ArgumentException if the same template name appears twice, whether in one
            // file or across files.
            m_TemplateDictionary.Add(tokenName, tokenValue);
         }
      }

      #endregion

   }
}
