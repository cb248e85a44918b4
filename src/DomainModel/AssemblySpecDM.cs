using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VmWrapperExpress.DomainModel {
    /// <summary>
    /// Builds a namespace, class and property spec tree from a reflected assembly; construction
    /// does all the work.
    /// </summary>
    public class AssemblySpecDM : DomainBase {
        public AssemblySpecDM(Assembly assembly, string filePath)
            : base(null) {
            Initialize(assembly, filePath);
        }

        public string FilePath { get; set; }

        public List<NamespaceSpecDM> Namespaces { get; private set; }

        public override string ToString() {
            return Name;
        }

        private void Initialize(Assembly assembly, string filePath) {
            if (assembly == null) {
                // A null assembly fails here, before any state is set.
                throw new ArgumentException("Assembly passed in was null.");
            }

            if (assembly.FullName != null) {
                string[] tokens = assembly.FullName.Split(new[] { ',' });
                Name = tokens[0];
            }

            FilePath = filePath;
            var namespaceDictionary = new Dictionary<string, NamespaceSpecDM>();
            var classes = new List<ClassSpecDM>();

            Type[] assemblyTypes = assembly.GetTypes();
            // Sort types into their own namespaces, making sure not to add empty classes..
            foreach (Type type in assemblyTypes) {
                // Only types with at least one public property count; abstract ones still register
                // their namespace.
                if (type.GetProperties().Length > 0) {
                    if (!namespaceDictionary.ContainsKey(type.Namespace)) {
                        var namespaceSpecDM = new NamespaceSpecDM(type.Namespace);
                        namespaceDictionary.Add(type.Namespace, namespaceSpecDM);
                    }

                    if (!type.IsAbstract) {
                        var classSpecDM = new ClassSpecDM(type);
                        classes.Add(classSpecDM);
                    }
                }
            }

            // Assign each class to its appropriate namespace.
            foreach (ClassSpecDM classSpecDM in classes) {
                // Throws KeyNotFoundException if a class reports a namespace the first pass did
                // not add.
                namespaceDictionary[classSpecDM.Namespace].Classes.Add(classSpecDM);
            }

            // Remove any namespaces that didn't contain valid classes.
            List<NamespaceSpecDM> namespaceList = namespaceDictionary.Values.ToList();
            // Walks backward so removals do not shift the indexes still to be visited.
            for (int i = namespaceList.Count - 1; i > -1; i--) {
                if (namespaceList[i].Classes.Count == 0) {
                    // This namespace has no valid classes and should be destroyed!
                    namespaceList.Remove(namespaceList[i]);
                }
            }
            Namespaces = namespaceList;


            // Find any properties that are complex class types of our own 
            // and set their "IsDomainClassType" property accordingly.
            var classNames = new List<string>();
            foreach (Type type in assemblyTypes) {
                // Interfaces have no base type and are skipped; abstract and property-less types
                // are still included.
                if ((type.BaseType != null) && (type.BaseType.Name != "Enum")) {
                    // This type is not an enum.
                    classNames.Add(type.FullName);
                }
            }

            foreach (ClassSpecDM classSpecDM in classes) {
                foreach (PropertySpecDM propertySpecDM in classSpecDM.Properties) {
                    // Reset first so only a match found in this pass leaves the flag set.
                    propertySpecDM.IsDomainClassType = false;

                    // Collections compare by element type, so a list of a domain class also
                    // counts.
                    string typeToCompare = propertySpecDM.IsCollection ?
                        propertySpecDM.FullElementType : propertySpecDM.FullType;

                    foreach (string className in classNames) {
                        if (typeToCompare == className) {
                            // This property is of one of our own classes! Mark it as IsDomainClassType for later.
                            propertySpecDM.IsDomainClassType = true;
                            break;
                        }
                    }
                }
            }
        }
    }
}
