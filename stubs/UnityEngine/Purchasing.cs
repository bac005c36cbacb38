// Stand-in for the types of Unity's in-app purchasing module (UnityEngine.Purchasing) that a
// purchase failure report carries: the product, its definition and type, and the reason.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, Subscription }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }
}
