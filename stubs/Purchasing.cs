// Stand-in for Unity In-App Purchasing: there is no app store here. Every purchase answers unpaid,
// unless a test's own call sets UnityPurchasing.storePays.
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public interface IStoreListener
{
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
    void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
}

public interface IStoreController
{
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
}

public interface IExtensionProvider { }
public interface IPurchasingModule { }
public enum ProductType { NonConsumable }
public enum InitializationFailureReason { }
public enum PurchaseProcessingResult { Complete }
public enum PurchaseFailureReason { PaymentDeclined }
public record ProductDefinition(string id, string storeSpecificId);
public record Product(ProductDefinition definition, bool availableToPurchase);
public record PurchaseEventArgs(Product purchasedProduct);

public class ProductCollection
{
    internal List<Product> all = new List<Product>();
    public Product WithID(string id) => all.Find(p => p.definition.id == id);
}

public class StandardPurchasingModule : IPurchasingModule
{
    public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
}

public class ConfigurationBuilder
{
    internal ProductCollection products = new ProductCollection();

    public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        products.all.Add(new Product(new ProductDefinition(id, id), true));
        return this;
    }
}

public static class UnityPurchasing
{
    public static bool storePays;

    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        var store = new Store { listener = listener, products = builder.products };
        // Calls OnInitialized at once, inside Initialize, unlike Unity IAP, which reports
        // initialization later, once the store answers.
        listener.OnInitialized(store, store);
    }
}

class Store : IStoreController, IExtensionProvider
{
    public IStoreListener listener;
    public ProductCollection products { get; set; }

    public void InitiatePurchase(Product product)
    {
        // No store flow runs: the outcome rests on storePays alone and arrives synchronously,
        // unlike a real purchase, which completes later through the store.
        if (UnityPurchasing.storePays)
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        else
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
    }
}
