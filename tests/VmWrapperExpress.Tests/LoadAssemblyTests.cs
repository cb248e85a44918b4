/*
 * Tests what loading the sample library produces: which namespaces and classes pass the filtering,
 * and how each property's type is described. The properties are keyed by the name of their
 * DomainObject, so each assertion is a single dictionary lookup.
 */
using System.Linq;

using Xunit;

namespace VmWrapperExpress.Tests {
   public class LoadAssemblyTests {

      [Fact]
      public void LoadsNamespacesClassesAndProperties() {
         var viewModel = SampleAssembly.Load();

         Assert.Equal("SampleDomain", viewModel.AssemblySpecs.Name);
         // SampleDomain.Bases holds only an abstract class, so it is dropped.
         var spacer = Assert.Single(viewModel.AssemblySpecs.Namespaces);
         Assert.Equal("SampleDomain.Sales", spacer.Name);
         // The abstract Entity and the property-less Marker are left out.
         Assert.Equal(new[] { "AddressDM", "Customer", "Invoice", "Order" },
            spacer.Classes.Select(c => c.Name).OrderBy(n => n));

         var properties = SampleAssembly.Class(viewModel, "Customer").Properties
            .ToDictionary(p => p.DomainObject.Name, p => p.DomainObject);
         Assert.Equal("string", properties["Name"].FriendlyType);
         Assert.Equal("int", properties["Age"].FriendlyType);
         Assert.Equal("DateTime", properties["Since"].FriendlyType);
         // Profile puts the type name in parentheses ahead of the property name.
         Assert.Equal("(Order) LastOrder", properties["LastOrder"].Profile);
         Assert.Equal("List<Order>", properties["Orders"].FriendlyType);

         // Orders is a List<Order>, so it counts as a collection, and its element type Order is
         // reported on its own.
         Assert.True(properties["Orders"].IsCollection);
         Assert.Equal("Order", properties["Orders"].FriendlyElementType);
         Assert.False(properties["LastOrder"].IsCollection);

         // Both the list of Order and the single Order count as domain class types; the DateTime
         // property does not.
         Assert.True(properties["Orders"].IsDomainClassType);
         Assert.True(properties["LastOrder"].IsDomainClassType);
         Assert.False(properties["Since"].IsDomainClassType);
      }

      [Fact]
      public void OtherGenericsAreNotCollections() {
         var viewModel = SampleAssembly.Load();
         var shippedOn = SampleAssembly.Class(viewModel, "Order").Properties.Single(p => p.DomainObject.Name == "ShippedOn").DomainObject;
         Assert.False(shippedOn.IsCollection);
         // Nullable and Dictionary are generic but are not collections. The dictionary's type name
         // keeps its arity suffix and bracketed arguments instead of the angle-bracket form used
         // for Nullable.
         Assert.Equal("Nullable<DateTime>", shippedOn.FriendlyType);

         var charges = SampleAssembly.Class(viewModel, "Invoice").Properties.Single(p => p.DomainObject.Name == "Charges").DomainObject;
         Assert.False(charges.IsCollection);
         Assert.Equal("Dictionary`2[String,Decimal]", charges.FriendlyType);
      }
   }
}
