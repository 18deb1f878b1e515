// Stand-in for the w00t billing SDK: catalogue.txt's products; declines unless a test sets Pays.
using System;
using System.IO;
using System.Linq;

namespace w00tSDK
{
	public class w00tProduct
	{
		public string sku, name, description;
		public double amount;
	}

	public static class w00t
	{
		public static bool Pays;
		private static w00tProduct[] _products;

		public static void Initialize(Action onReady)
		{
			_products = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "catalogue.txt")).Select(l => l.Split('|'))
				.Select(c => new w00tProduct { sku = c[0], name = c[1], description = c[2], amount = double.Parse(c[3], System.Globalization.CultureInfo.InvariantCulture) }).ToArray();
			onReady();
		}

		public static w00tProduct FindProductBySku(string sku) => _products.First(p => p.sku == sku);

		public static void PurchaseOpen(string sku, Action<string> onSuccess, Action<string> onFailure) => (Pays ? onSuccess : onFailure)(FindProductBySku(sku).sku);
	}
}
