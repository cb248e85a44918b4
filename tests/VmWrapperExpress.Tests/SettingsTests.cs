/*
 * Round-trips AppSettings through BinaryFormatter, using the AppSettingsBinder only when reading
 * back. It also checks that the binder refuses a stream holding another type. The round trip uses
 * a random temporary file that the finally block deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Xunit;

using VmWrapperExpress.Utility;

namespace VmWrapperExpress.Tests {
   public class SettingsTests {

      [Fact]
      public void SavedSettingsOpenWithPathNamespaceAndSelections() {
         var viewModel = SampleAssembly.Load();
         viewModel.WrapperClassNamespace = "Sample.ViewModels";
         var customer = SampleAssembly.Class(viewModel, "Customer");
         customer.IsSelected = true;
         // Clearing Age drops it from the saved selections, while the other Customer properties
         // stay selected.
         customer.Properties.First(p => p.DomainObject.Name == "Age").IsSelected = false;
         // Selecting only Order's first property adds property:Number but no class:Order entry to
         // the expected selections.
         SampleAssembly.Class(viewModel, "Order").Properties.First().IsSelected = true;

         var filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vmwe");
         try {
            using (var stream = File.Open(filePath, FileMode.Create)) {
               new BinaryFormatter().Serialize(stream, new AppSettings(viewModel.DomainObject, viewModel.WrapperClassNamespace));
            }

            AppSettings settings;
            using (var stream = File.Open(filePath, FileMode.Open)) {
               settings = (AppSettings)new BinaryFormatter { Binder = new AppSettingsBinder() }.Deserialize(stream);
            }

            Assert.Equal(SampleAssembly.FilePath, settings.AssemblyPath);
            Assert.Equal("Sample.ViewModels", settings.WrapperClassNamespace);
            // Both sides are sorted, so the order in which Selections lists its entries does not
            // affect the check.
            Assert.Equal(new[] { "class:Customer", "property:Name", "property:Since", "property:LastOrder",
               "property:Orders", "property:Number" }.OrderBy(s => s), settings.Selections.OrderBy(s => s));
         } finally {
            File.Delete(filePath);
         }
      }

      [Fact]
      public void AFileHoldingAnotherTypeIsRefused() {
         using (var stream = new MemoryStream()) {
            // Version is serializable but is not on the binder's allowed list, so reading it back
            // must throw.
            new BinaryFormatter().Serialize(stream, new Version(1, 2));
            stream.Position = 0;
            Assert.Throws<SerializationException>(() => new BinaryFormatter { Binder = new AppSettingsBinder() }.Deserialize(stream));
         }
      }
   }
}
