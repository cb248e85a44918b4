using System;
using System.IO;
using System.Linq;

using VmWrapperExpress.Services;
using VmWrapperExpress.ViewModel;

namespace VmWrapperExpress.Tests {
   /// <summary>
   /// Loads the SampleDomain library, copied beside the tests, as the Load Assembly command does.
   /// </summary>
   internal static class SampleAssembly {

      public static string FilePath {
         get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleDomain.dll"); }
      }

      public static MainWindowViewModel Load() {
         var viewModel = new MainWindowViewModel();
         AssemblyLoader.LoadAssembly(viewModel, FilePath);
         return viewModel;
      }

      public static ClassSpecVM Class(MainWindowViewModel viewModel, string name) {
         return viewModel.AssemblySpecs.Namespaces.SelectMany(n => n.Classes).Single(c => c.Name == name);
      }
   }
}
