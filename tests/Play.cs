// Drives the game as a player would: host/'s scenes, its commands, a fresh save file each test.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter log = new StringWriter();
	bool launched;
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected Play()
	{
		Console.SetOut(log);
	}

	// Starts the game (again, as a new launch keeps the save file) and returns what it printed.
	protected string Launch(params string[] commands)
	{
		if (launched) PlayerPrefs.Save();
		launched = true;
		Host.Start(prefs);
		return Run(commands);
	}

	// Runs the commands and returns what the game printed meanwhile.
	protected string Run(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string c in commands) Host.Do(c);
		return log.ToString().Substring(from);
	}

	// Days passing before the next launch: every time stamp in the save moves that many days back.
	protected void DaysPass(int days)
	{
		PlayerPrefs.Save();
		launched = false;
		File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l.Split('\t')).Select(p => p[0] + "\t"
			+ (DateTime.TryParseExact(p[1], "G", null, DateTimeStyles.None, out DateTime d) ? d.AddDays(-days).ToString() : p[1])));
	}

	protected static string Screen { get { return Host.Show(); } }

	// Test code acting as the store on payment: hands Purchaser the product as paid, and returns
	// what the game printed meanwhile.
	protected string StorePays(string id)
	{
		var store = new Store();
		UnityPurchasing.Initialize(store, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct(id, ProductType.Consumable));
		int from = log.GetStringBuilder().Length;
		Purchaser.instance.ProcessPurchase(new PurchaseEventArgs(store.controller.products.WithID(id)));
		return log.ToString().Substring(from);
	}

	class Store : IStoreListener
	{
		public IStoreController controller;
		public void OnInitialized(IStoreController c, IExtensionProvider e) { controller = c; }
		public void OnInitializeFailed(InitializationFailureReason error) { }
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) { return PurchaseProcessingResult.Complete; }
		public void OnPurchaseFailed(Product p, PurchaseFailureReason r) { }
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		File.Delete(prefs);
	}
}
