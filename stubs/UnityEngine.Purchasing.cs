// Stand-in for Unity IAP: an in-memory store of catalogue.txt that declines unless a test sets
// Pays; its receipts, signed with its key, name the product and the app it was started for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { NoProductsAvailable }

	public class StandardPurchasingModule
	{
		public static bool Pays;

		public static StandardPurchasingModule Instance() => new();
	}

	public class IDs : List<string>
	{
		public void Add(string id, string store) => Add(store + ":" + id);
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new();

		/// <summary>
		/// The product type and store IDs are ignored here, whereas Unity IAP uses them to set each
		/// product's type and its store-specific IDs.
		/// </summary>
		public void AddProduct(string id, ProductType type, IDs storeIDs) => ids.Add(id);
	}

	public record ProductDefinition(string id);
	public record ProductMetadata(string localizedTitle, string localizedDescription, string localizedPriceString);
	public record PurchaseEventArgs(Product purchasedProduct);

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public string receipt;
		public bool hasReceipt => receipt != null;
	}

	public class ProductCollection
	{
		public Product[] all;

		public Product WithID(string id) => all.First(p => p.definition.id == id);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : class;
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener };
			var catalogue = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "catalogue.txt")).Select(l => l.Split('|')).ToArray();
			// Every price gets a fixed ₱ before the catalogue figure, whereas Unity IAP takes the
			// localized price string from the store.
			store.products.all = builder.ids.Select(id => catalogue.First(c => c[0] == id)).Select(c => new Product
			{
				definition = new ProductDefinition(c[0]),
				metadata = new ProductMetadata(c[1], c[2], "₱" + c[3])
			}).ToArray();
			// OnInitialized runs here before Initialize returns, whereas Unity IAP reports the
			// result later, asynchronously.
			listener.OnInitialized(store, store);
		}
	}

	internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		internal IStoreListener listener;
		private readonly string _bundleIdentifier = Application.bundleIdentifier;
		public ProductCollection products { get; } = new();

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (!StandardPurchasingModule.Pays)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			string payload = _bundleIdentifier + "|" + productId + "|" + Guid.NewGuid() + "|" + DateTime.UtcNow.Ticks;
			product.receipt = payload + "|" + CrossPlatformValidator.Sign(GooglePlayTangle.Data(), payload);
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : class => this as T;

		/// <summary>
		/// Always reports success without restoring anything, unlike Unity IAP, where the callback
		/// gives the result of the store's restore.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) => callback(true);
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception { }

	public record IPurchaseReceipt(string productID, DateTime purchaseDate, string transactionID);

	public class CrossPlatformValidator(byte[] googleKey, byte[] appleKey, string bundleIdentifier)
	{
		internal static string Sign(byte[] key, string payload) => Convert.ToHexString(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(payload)));

		public IPurchaseReceipt[] Validate(string receipt)
		{
			string[] parts = receipt.Split('|');
			if (parts.Length != 5 || parts[0] != bundleIdentifier || parts[4] != Sign(googleKey, string.Join("|", parts[..4])))
				throw new IAPSecurityException();
			return new[] { new IPurchaseReceipt(parts[1], new DateTime(long.Parse(parts[3])), parts[2]) };
		}
	}

	// The stand-in store's signing key.
	public static class GooglePlayTangle
	{
		internal static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);

		public static byte[] Data() => Key;
	}

	public static class AppleTangle
	{
		public static byte[] Data() => GooglePlayTangle.Key;
	}
}
