/*
 * Loads the assembly file at the given path and sets the main view model's DomainObject to a new
 * AssemblySpecDM built from it. It then rebuilds AssemblySpecs over that same domain object, so
 * the two stay in step.
 */
using System.Reflection;

using VmWrapperExpress.DomainModel;
using VmWrapperExpress.ViewModel;

namespace VmWrapperExpress.Services {
   public static class AssemblyLoader {

      public static void LoadAssembly(MainWindowViewModel viewModel, string filePath) {
         var assembly = Assembly.LoadFile(filePath);
         viewModel.DomainObject = new AssemblySpecDM(assembly, filePath);
         viewModel.AssemblySpecs = new AssemblySpecVM(viewModel.DomainObject);
      }

   }
}
