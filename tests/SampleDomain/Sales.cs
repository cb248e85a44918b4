/*
 * Sample domain types for the loader and generator tests. They cover simple values, a nullable
 * date, a single reference and a list of another domain class, a DM-suffixed class, a dictionary,
 * a property-less class, and an abstract base in a second namespace.
 */
using System;
using System.Collections.Generic;

namespace SampleDomain.Sales {
   public class Customer {
      public string Name { get; set; }
      public int Age { get; set; }
      public DateTime Since { get; set; }
      public Order LastOrder { get; set; }
      public List<Order> Orders { get; set; }
   }

   public class Order {
      public int Number { get; set; }
      public decimal Total { get; set; }
      public DateTime? ShippedOn { get; set; }
   }

   public class AddressDM {
      public string Street { get; set; }
   }

   public class Invoice {
      public AddressDM BillTo { get; set; }
      public Dictionary<string, decimal> Charges { get; set; }
   }

   /// <summary>
   /// Marker has no properties, so the loading tests expect it to be left out of the class list.
   /// </summary>
   public class Marker {
   }
}

namespace SampleDomain.Bases {
   public abstract class Entity {
      public int Id { get; set; }
   }
}
