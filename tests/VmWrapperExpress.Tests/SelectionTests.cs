/*
 * Tests how selection flags spread from a namespace down to its classes and properties. It also
 * checks that both a loaded class selection and non-empty namespace text are needed before the
 * Save and Generate commands can execute.
 */
using System.Linq;

using Xunit;

using VmWrapperExpress.ViewModel;

namespace VmWrapperExpress.Tests {
   public class SelectionTests {

      [Fact]
      public void SelectingCascadesDownwards() {
         var viewModel = SampleAssembly.Load();
         var spacer = viewModel.AssemblySpecs.Namespaces.Single();
         Assert.False(viewModel.AssemblySpecs.HasASelectedClass());

         spacer.IsSelected = true;
         Assert.All(spacer.Classes, c => Assert.True(c.IsSelected));
         Assert.All(spacer.Classes.SelectMany(c => c.Properties), p => Assert.True(p.IsSelected));
         Assert.True(viewModel.AssemblySpecs.HasASelectedClass());

         var order = SampleAssembly.Class(viewModel, "Order");
         // Clearing one class clears its own properties but leaves the other classes selected.
         order.IsSelected = false;
         Assert.All(order.Properties, p => Assert.False(p.IsSelected));
         Assert.True(SampleAssembly.Class(viewModel, "Customer").IsSelected);
      }

      [Fact]
      public void SaveAndGenerateNeedANamespaceAndASelectedClass() {
         // A view model with no loaded library cannot save or generate, even when a namespace is
         // set.
         var viewModel = new MainWindowViewModel();
         var commands = new[] { viewModel.SaveSettingsFile, viewModel.GenerateWrapperClasses };
         viewModel.WrapperClassNamespace = "Sample.ViewModels";
         Assert.All(commands, c => Assert.False(c.CanExecute(null)));

         viewModel = SampleAssembly.Load();
         commands = new[] { viewModel.SaveSettingsFile, viewModel.GenerateWrapperClasses };
         viewModel.WrapperClassNamespace = "Sample.ViewModels";
         Assert.All(commands, c => Assert.False(c.CanExecute(null)));

         SampleAssembly.Class(viewModel, "Order").IsSelected = true;
         Assert.All(commands, c => Assert.True(c.CanExecute(null)));

         // Emptying the namespace disables both commands again, even though a class is still
         // selected.
         viewModel.WrapperClassNamespace = string.Empty;
         Assert.All(commands, c => Assert.False(c.CanExecute(null)));
      }
   }
}
