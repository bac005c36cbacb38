// TEMPORARY, delete at merge with branch c-unity: throwaway copies of the signatures of the
// UnityEngine parts that this branch's stand-ins call, as that branch's work in progress declares
// them (Resources.FromJson, Texture2D, SceneManager.LoadScene, Purchasing), so this branch builds
// alone. The real ones come from c-unity.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object FromJson(string json, Type type, string name = null) { return new GameObject(name); }
    }

    public sealed class Texture2D : Object { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseFailureReason { PaymentDeclined, UserCancelled, Unknown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.type = type; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }
}
