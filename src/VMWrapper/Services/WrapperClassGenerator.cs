namespace VMWrapper.Services
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using VmWrapperExpress.DomainModel;

	/// <summary>
	/// Used for generating VM wrapper classes.
	/// </summary>
	public static class WrapperClassGenerator
	{
		/// <summary>
		/// Name of an export that is part of the VM wrapper infrastructure.
		/// </summary>
		private const string c_ViewModelBase = "VIEW_MODEL_BASE";

		/// <summary>
		/// Name of an export that is part of the VM wrapper infrastructure.
		/// </summary>
		private const string c_VmCollection = "VM_COLLECTION";

		/// <summary>
		/// Name of an export that is part of the VM wrapper infrastructure.
		/// </summary>
		private const string c_VmWrapperBase = "VM_WRAPPER_BASE";

		/// <summary>
		/// A dictionary for holding the object wrapper template.  It is 
		/// launched when the static class constructor is hit.  This happens
		/// the first time any method in this class is called.
		/// </summary>
		private static Dictionary<string, string> m_Templates;

		/// <summary>
		/// Static data constructor.
		/// </summary>
		static WrapperClassGenerator()
		{
			// An exception here, such as a missing template file, surfaces as
			// TypeInitializationException, and every later use of this class fails the same way
			// for the life of the process.
			InitializeTemplates();
		}

		/// <summary>
		/// Generates VM wrapper classes.
		/// </summary>
		/// <param name="assemblyDM">DomainModel object that contains spec for classes to wrap.</param>
		/// <param name="vmNamespace">The namespace for the generated wrapper classes.</param>
		/// <param name="wrapperClassFolderPath">Path specifiing where we should save our wrapper classes.</param>
		public static void GenerateWrappers
			(AssemblySpecDM assemblyDM, string vmNamespace, string wrapperClassFolderPath)
		{
			#region Code Construct

			foreach (NamespaceSpecDM namespaceDM in assemblyDM.Namespaces)
			{
				foreach (ClassSpecDM classDM in namespaceDM.Classes)
				{
					if (classDM.IsSelected)
					{
						// Each wrapper file is named only after the class name, so selected
						// classes with the same name in different namespaces overwrite one
						// another, and the one enumerated last wins.
						GenerateObjectWrapper(classDM, vmNamespace, wrapperClassFolderPath);
					}// End: if class is set to generate wrapper.
				}// End: foreach class in this namespace.
			}// End: foreach namespace in the assembly.

			// Generate infrastructure classes that support generated VM wrappers. 
			GenerateViewModelBaseClass(vmNamespace, wrapperClassFolderPath);
			// The infrastructure files are written after the wrappers, so a selected class whose
			// name plus "VM" matches one of their file names is overwritten by them.
			GenerateVmWrapperBaseClass(vmNamespace, wrapperClassFolderPath);
			GenerateVmCollectionClass(vmNamespace, wrapperClassFolderPath);

			#endregion Code Construct
		}

		/// <summary>
		/// Generates code and class file for a VM wrapper for the given code object.
		/// </summary>
		/// <param name="classDM">DomainModel representation for class that is being wrapped.</param>
		/// <param name="vmNamespace">The namespace to generate the ViewModel class in.</param>
		/// <param name="folderPath">The folder to generate the ViewModel class in.</param>
		private static void GenerateObjectWrapper(ClassSpecDM classDM, string vmNamespace, string folderPath)
		{
			#region Class Construct

			// Track data about the domain object being wrapped.
			string domainNamespace = classDM.Namespace;

			// Construct code and save to class file.
			string singleVmClass = m_Templates["CLASS"];

			// Do simple replacements that are self-contained in templates.
			MakeSimpleReplacements(ref singleVmClass, domainNamespace, vmNamespace, classDM.Name);

			// Add properties.
			AddProperties(ref singleVmClass, classDM);

			// Add private variables for collections.
			AddPropertyVariables(ref singleVmClass, classDM);

			// This name only picks the file name; the class name inside the file comes from the
			// template.
			string newClassName = string.Format("{0}VM", classDM.Name);
			SaveClass(newClassName, folderPath, singleVmClass);

			#endregion Class Construct
		}

		/// <summary>
		/// Generates infrastructure class ViewModelBase.
		/// </summary>
		/// <param name="vmNamespace">Namespace where we're doing code-gen work.</param>
		/// <param name="folderPath">The folder to generate the ViewModel class in.</param>
		private static void GenerateViewModelBaseClass(string vmNamespace, string folderPath)
		{
			// Make these dictionary lookups more readable.
			string key = c_ViewModelBase;
			// A key that is not in the dictionary throws KeyNotFoundException here, so the null
			// check below only catches a key stored with a null value.
			string template = m_Templates[key];

			// An exception will be thrown if the template hasn't been
			// loaded, this is what we want for now.
			if (template == null)
			{
				string str = string.Format("Template '{0}' not found in templates dictionary.", c_ViewModelBase);
				throw new ArgumentException(str);
			}

			// Replace any fields we need to replace.
			template = template.Replace("$namespace$", vmNamespace);

			// Save the file to disk.
			SaveClass("ViewModelBase", folderPath, template);
		}

		/// <summary>
		/// Generates infrastructure class ViewModelWrapperBase.
		/// </summary>
		/// <param name="vmNamespace">Namespace where we're doing code-gen work.</param>
		/// <param name="folderPath">The folder to generate the ViewModel class in.</param>
		private static void GenerateVmWrapperBaseClass(string vmNamespace, string folderPath)
		{
			// Make these dictionary lookups more readable.
			string key = c_VmWrapperBase;
			// A key that is not in the dictionary throws KeyNotFoundException here, so the null
			// check below only catches a key stored with a null value.
			string template = m_Templates[key];

			// An exception will be thrown if the template hasn't been
			// loaded, this is what we want for now.
			if (template == null)
			{
				string str = string.Format("Template '{0}' not found in templates dictionary.", c_VmWrapperBase);
				throw new ArgumentException(str);
			}

			// Replace any fields we need to replace.
			template = template.Replace("$namespace$", vmNamespace);

			// Save the file to disk.
			SaveClass("VmWrapperBase", folderPath, template);
		}

		/// <summary>
		/// Generates infrastructure class VMCollection.
		/// </summary>
		/// <param name="vmNamespace">Namespace where we're doing code-gen work.</param>
		/// <param name="folderPath">The folder to generate the ViewModel class in.</param>
		private static void GenerateVmCollectionClass(string vmNamespace, string folderPath)
		{
			// Make these dictionary lookups more readable.
			string key = c_VmCollection;
			// A key that is not in the dictionary throws KeyNotFoundException here, so the null
			// check below only catches a key stored with a null value.
			string template = m_Templates[key];

			// An exception will be thrown if the template hasn't been
			// loaded, this is what we want for now.
			if (template == null)
			{
				string str = string.Format("Template '{0}' not found in templates dictionary.", c_VmCollection);
				throw new ArgumentException(str);
			}

			// Replace any fields we need to replace.
			template = template.Replace("$namespace$", vmNamespace);

			// Save the file to disk.
			SaveClass("VmCollection", folderPath, template);
		}

		/// <summary>
		/// Appends generated property code to the new ViewModel.
		/// </summary>
		/// <param name="newVmClass">Reference to string build.</param>
		/// <param name="classDM">Domain model representation for class that is being wrapped.</param>
		private static void AddProperties(ref string newVmClass, ClassSpecDM classDM)
		{
			StringBuilder stringBuilder = new StringBuilder();
			string currentProperty;
			string vmPropertyType;
			// Collection is checked first, so a collection of a domain class gets the collection
			// snippet and not the domain-type one.
			foreach (PropertySpecDM propertyDM in classDM.Properties)
			{
				vmPropertyType = GetViewModelPropertyType(propertyDM);
				// Are we doing a collection property?
				if (propertyDM.IsCollection)
				{
					// Each snippet gets its own placeholders filled before it is put into the
					// class text. $domain_class_name$ in the class itself is already filled by
					// MakeSimpleReplacements.
					currentProperty = m_Templates["COLLECTION_PROPERTY"];
					currentProperty = currentProperty.Replace("$domain_class_name$", propertyDM.FriendlyElementType);
					currentProperty = currentProperty.Replace("$property_name$", propertyDM.Name);
				}
				else if (propertyDM.IsDomainClassType)
				{
					currentProperty = m_Templates["SIMPLE_PROPERTY_DOMAIN_TYPE"];
					currentProperty = currentProperty.Replace("$view_model_property_type$", vmPropertyType);
					currentProperty = currentProperty.Replace("$property_name$", propertyDM.Name);
				}
				else
				{
					currentProperty = m_Templates["SIMPLE_PROPERTY"];
					currentProperty = currentProperty.Replace("$view_model_property_type$", vmPropertyType);
					currentProperty = currentProperty.Replace("$property_name$", propertyDM.Name);
				}

				stringBuilder.Append(currentProperty);
				// A blank line goes between snippets; the Trim below takes off the last one and
				// any leading whitespace of the first, so the class template's own indentation
				// before $properties$ is kept.
				stringBuilder.Append("\r\n");
			}

			// Done enumering properties, trim string build down.
			string properties = stringBuilder.ToString();
			// With no properties the placeholder becomes an empty string.
			properties = properties.Trim();
			newVmClass = newVmClass.Replace("$properties$", properties);
		}

		/// <summary>
		/// Appends generated property variables needed for a given object wrapper.
		/// </summary>
		/// <param name="newVmClass">Reference to string build.</param>
		/// <param name="classDM">DomainModel object that represents the code we're going to generate a wrapper for.</param>
		private static void AddPropertyVariables(ref string newVmClass, ClassSpecDM classDM)
		{
			StringBuilder sb = new StringBuilder();
			bool propVarWasFound = true;
			string tempString;

			foreach (PropertySpecDM propertyDM in classDM.Properties)
			{
				if (propertyDM.IsCollection)
				{
					// Only collection properties need a backing variable.
					propVarWasFound = false;

					// Do some template replacement.
					tempString = m_Templates["PROPERTY_VARIABLE"];
					tempString = tempString.Replace("$property_name$", propertyDM.Name);
					tempString = tempString.Replace("$domain_class_name$", propertyDM.FriendlyElementType);

					// Add to string builder.
					sb.Append(tempString);
				}// End: if collection.
			}// End: foreach property.

			// Check if another property type requires a variable to be built.
			if (propVarWasFound)
			{
				// This placeholder text is written only when the class has no collection property,
				// so $property_variables$ never ends up empty.
				sb.Append("/* No property variables in this class. */");
			}

			// Done.
			string propertyVariables = sb.ToString();
			// The variable snippets are appended with no separator, so any spacing between them
			// has to come from the PROPERTY_VARIABLE template.
			propertyVariables = propertyVariables.Trim();
			newVmClass = newVmClass.Replace("$property_variables$", propertyVariables);
		}

		/// <summary>
		/// This method does any simple replacements needed in the template.  "Simple" 
		/// replacements in this context are any code-gen replacements that can be made
		/// in a self-contained manner.  In other words, they don't require repetetive
		/// looping.
		/// </summary>
		/// <param name="newVmClass">The string we're going to replace into, passed by reference.</param>
		/// <param name="domainNamespace">The domain model namespace.</param>
		/// <param name="vmNamespace">The namespace for our new VM class.</param>
		/// <param name="domainClassName">The name of the class we're wrapping.</param>
		private static void MakeSimpleReplacements
			(ref string newVmClass, string domainNamespace, string vmNamespace, string domainClassName)
		{
			// Self-contained template replacement.
			newVmClass = newVmClass.Replace("$domain_namespace$", domainNamespace);
			// "$domain_namespace$" does not contain "$namespace$", so these two replacements do
			// not touch each other's placeholders.
			newVmClass = newVmClass.Replace("$namespace$", vmNamespace);
			newVmClass = newVmClass.Replace("$domain_class_name$", domainClassName);
		}

		/// <summary>
		/// A simple method that saves a class file to disk.
		/// </summary>
		/// <param name="className">Name of new class to save to disk.</param>
		/// <param name="folderPath">Location to save new class to.</param>
		/// <param name="classToSave">The code representing the class to save.</param>
		private static void SaveClass(string className, string folderPath, string classToSave)
		{
			// Track our file path.
			string filePath = string.Format(@"{0}\{1}.cs", folderPath, className);

			// Save the file.
			using (StreamWriter sw = new StreamWriter(filePath))
			{
				// StreamWriter creates the file or overwrites an existing one, writing UTF-8.
				sw.Write(classToSave);
			}
		}

		/// <summary>
		/// Provides ViewModel representation for the domain model's property type.  For instance,
		/// if DM type is "String" it returns "string".  If it's the particular type of class we're
		/// wrapping with a ViewModel, it returns the value with a "VM" suffix.
		/// </summary>
		/// <param name="propertyDM">DomainModel property object.</param>
		/// <returns>String value used when generating property wrappers.</returns>
		private static string GetViewModelPropertyType(PropertySpecDM propertyDM)
		{
			string vmPropertyType;

			// Start things off.
			if(propertyDM.IsCollection)
			{
				// For a collection the element type is used, not the collection type.
				vmPropertyType = propertyDM.FriendlyElementType;
			}
			else
			{
				vmPropertyType = propertyDM.FriendlyType;
			}

			if(propertyDM.IsDomainClassType)
			{
				// Check if it's a ViewModel-wrappable domain class.
				if(vmPropertyType.EndsWith("DM"))
				{
					int indexOf = vmPropertyType.Length - 2;
					vmPropertyType = vmPropertyType.Remove(indexOf);
				}

				// Every domain class type gets "VM" added, whether or not the "DM" suffix was
				// found.
				vmPropertyType = string.Format("{0}VM", vmPropertyType);
			}

			return vmPropertyType;
		}

		/// <summary>
		/// Loads the object wrapper template.
		/// </summary>
		private static void InitializeTemplates()
		{
			#region Template Init

			// Setup path.
			string executingDirectory =
				Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Templates are found next to the executing assembly, not under the working directory.
			string templateDirectory = string.Format(@"{0}\Templates", executingDirectory);

			// The dictionary is filled only here, once. It is never touched again, so it only
			// grows while the static constructor runs.
			m_Templates = new Dictionary<string, string>();

			// Handle our object wrapper template.
			string objectWrapperText = LoadTemplate("ObjectWrapper.cs.template", templateDirectory);
			string[] splitters = new string[] { "~" };
			// Splitting on "~" gives name, body, name, body and so on; empty entries are dropped,
			// so text before the first marker only counts if it is not empty. A "~" anywhere else
			// in the file shifts this pairing.
			string[] templateComponentArray 
				= objectWrapperText.Split(splitters, StringSplitOptions.RemoveEmptyEntries);

			// An odd number of entries makes i + 1 run past the end of the array and throw here.
			for (int i = 0; i < templateComponentArray.Length; i += 2)
			{
				// The name entry is "\r\nNAME\r\n"; taking out the line breaks leaves the bare
				// key, such as "CLASS".
				templateComponentArray[i] = templateComponentArray[i].Replace("\r\n", string.Empty);
				// This drops the "\r\n" left over from the marker line before the body. A body
				// shorter than two characters throws.
				templateComponentArray[i + 1] = templateComponentArray[i + 1].Remove(0, 2);
			}

			// Load template names and values to dictionary.
			for (int i = 0; i < templateComponentArray.Length; i += 2)
			{
				string key = templateComponentArray[i];
				string value = templateComponentArray[i + 1];
				
				// A repeated template name throws. A name equal to one of the three infrastructure
				// keys also makes the matching Add below throw.
				m_Templates.Add(key, value);
			}
			
			// Load ViewModel Base class template.
			string viewModelBaseText = LoadTemplate("ViewModelBase.cs.template", templateDirectory);
			m_Templates.Add(c_ViewModelBase, viewModelBaseText);

			// Load the VmWrapperBase class template.
			string vmWrapperBaseText = LoadTemplate("VmWrapperBase.cs.template", templateDirectory);
			m_Templates.Add(c_VmWrapperBase, vmWrapperBaseText);

			// Load the VmCollection class template.
			string vmCollectionText = LoadTemplate("VmCollection.cs.template", templateDirectory);
			m_Templates.Add(c_VmCollection, vmCollectionText);

			#endregion Template Init
		}

		/// <summary>
		/// Loads a template from the file system to be used for code generation.
		/// </summary>
		/// <param name="templateName">The name of the template to load.</param>
		/// <param name="templateDirectory">Directory to load template from.</param>
		/// <returns>The contents of the template file.</returns>
		private static string LoadTemplate(string templateName, string templateDirectory)
		{
			// Check if template file exists at provided location.
			string templateFilePath = string.Format("{0}\\{1}", templateDirectory, templateName);

			// This check comes first so a missing template names the file that is missing.
			if (!File.Exists(templateFilePath))
			{
				string str = string.Format("File path provided for {0} is invalid.", templateName);
				throw new ArgumentException(str);
			}

			// Load template file.
			string fileLine;
			StringBuilder stringBuilder = new StringBuilder();
			using (StreamReader fileStream = new StreamReader(templateFilePath))
			{
				// Read the file, line by line.
				while ((fileLine = fileStream.ReadLine()) != null)
				{
					// Any line starting with "##" is replaced whole by a single "~", so nothing
					// else on a marker line survives. In ObjectWrapper.cs.template a marker line
					// goes before the template's name line and another before its body. This file
					// is read through here too, so a "##" line in it also becomes "~".
					if (fileLine.StartsWith("##"))
						fileLine = "~";

					// ReadLine strips line endings, so every line, including a marker line, gets
					// "\r\n" back. The split in InitializeTemplates counts on a marker always
					// being followed by "\r\n".
					fileLine = fileLine + "\r\n";
					stringBuilder.Append(fileLine);
				}
			}

			return stringBuilder.ToString();
		}
	}// End: class WrapperClassGenerator.
}// End: namespace VMWrapper.Services.
