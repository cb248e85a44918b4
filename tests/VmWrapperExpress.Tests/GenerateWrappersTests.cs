/*
 * Tests wrapper generation from start to finish. Each test loads the sample library, marks classes
 * as selected, and uses Generate to write wrappers into a fresh temporary folder. It then checks
 * the file names, subfolders and contents, and the first test also compiles the output against the
 * sample library. Each test deletes its folder in a finally block, so a failing assertion still
 * leaves no files behind.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;

using Microsoft.CSharp;
using Xunit;

using VmWrapperExpress.Services;

namespace VmWrapperExpress.Tests {
   public class GenerateWrappersTests {

      [Fact]
      public void WritesWrappersThatCompileForTheSelectedClasses() {
         var viewModel = SampleAssembly.Load();
         SampleAssembly.Class(viewModel, "Customer").IsSelected = true;
         SampleAssembly.Class(viewModel, "Order").IsSelected = true;
         var folderPath = Generate(viewModel);
         try {
            var files = Directory.GetFiles(folderPath, "*.cs", SearchOption.AllDirectories);
            // Selecting Customer and Order gives an object wrapper and a plural collection wrapper
            // for each, plus three base classes. The ordinal sort keeps the expected order the
            // same under any culture.
            Assert.Equal(new[] { "CustomerVM.cs", "CustomersVM.cs", "OrderVM.cs", "OrdersVM.cs",
               "ViewModelBase.cs", "VmCollectionBase.cs", "VmObjectBase.cs" },
               files.Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.True(File.Exists(Path.Combine(folderPath, "CollectionWrappers", "CustomersVM.cs")));
            Assert.True(File.Exists(Path.Combine(folderPath, "BaseClasses", "VmObjectBase.cs")));
            Assert.All(files, f => Assert.DoesNotContain("$", File.ReadAllText(f)));

            var customer = File.ReadAllText(Path.Combine(folderPath, "ObjectWrappers", "CustomerVM.cs"));
            Assert.Contains("namespace Sample.ViewModels", customer);
            Assert.Contains("public int Age", customer);
            Assert.Contains("public OrderVM LastOrder", customer);
            // The List<Order> property takes the collection wrapper type, both as the public
            // property and as its m_-prefixed backing field.
            Assert.Contains("public OrdersVM Orders", customer);
            Assert.Contains("private OrdersVM m_Orders;", customer);

            // The generated files are compiled in memory against System.dll and the sample
            // library, so they must resolve the domain types. Only errors fail the test; warnings
            // are filtered out.
            var parameters = new CompilerParameters(new[] { "System.dll", SampleAssembly.FilePath });
            parameters.GenerateInMemory = true;
            var results = new CSharpCodeProvider().CompileAssemblyFromFile(parameters, files);
            Assert.Empty(results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
         } finally {
            Directory.Delete(folderPath, true);
         }
      }

      [Fact]
      public void DomainPropertyOfADmClassIsTypedWithoutTheDmSuffix() {
         var viewModel = SampleAssembly.Load();
         SampleAssembly.Class(viewModel, "Invoice").IsSelected = true;
         var folderPath = Generate(viewModel);
         try {
            var invoice = File.ReadAllText(Path.Combine(folderPath, "ObjectWrappers", "InvoiceVM.cs"));
            // BillTo is declared as AddressDM, so the wrapper type drops the DM suffix and becomes
            // AddressVM, not AddressDMVM.
            Assert.Contains("public AddressVM BillTo", invoice);
         } finally {
            Directory.Delete(folderPath, true);
         }
      }

      private static string Generate(ViewModel.MainWindowViewModel viewModel) {
         // A random file name under the temp path gives each test its own empty folder.
         var folderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
         Directory.CreateDirectory(folderPath);
         WrapperClassGenerator.GenerateWrappers(viewModel.DomainObject, "Sample.ViewModels", folderPath);
         return folderPath;
      }
   }
}
