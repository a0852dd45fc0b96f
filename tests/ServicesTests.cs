/*
 * Tests services without a scene: encrypted prefs, the main-thread dispatcher, the object pool,
 * analytics limits, and the store with an unpaid backend and with PayingStore, a fake that accepts
 * every purchase. Printed swaps the console writer to capture output and is also used by
 * RulesTests. Each prefs test first points the data path at a fresh temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
    static void UseTempDataPath()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));
    }

    // What the action prints to the console.
    internal static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // The old writer is restored in finally, so a throwing action still leaves the console
            // as it was while its exception passes to the caller.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void EncryptedPlayerPrefsHidesKeyAndValueAndRejectsEditedValues()
    {
        UseTempDataPath();
        // Before anything is saved, a missing key gives the default.
        Assert.Equal(-1, EncryptedPlayerPrefs.GetInt("HighScoreKey", -1));
        EncryptedPlayerPrefs.SetInt("HighScoreKey", 123456789);
        Assert.Equal(123456789, EncryptedPlayerPrefs.GetInt("HighScoreKey", -1));

        string[] lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        // One saved pair makes one line, and neither the key name nor the digits appear in it.
        Assert.Single(lines);
        Assert.DoesNotContain("HighScoreKey", lines[0]);
        Assert.DoesNotContain("123456789", lines[0]);

        // The file's key is the URI-unescaped text before the tab, which is the name stored in
        // PlayerPrefs.
        string storedKey = Uri.UnescapeDataString(lines[0].Split('\t')[0]);
        char[] stored = PlayerPrefs.GetString(storedKey).ToCharArray();
        // Swapping A and B always changes the character, so the edited value must give the
        // default; a string in another form must too.
        stored[20] = stored[20] == 'A' ? 'B' : 'A';
        PlayerPrefs.SetString(storedKey, new string(stored));
        Assert.Equal(-1, EncryptedPlayerPrefs.GetInt("HighScoreKey", -1));
        PlayerPrefs.SetString(storedKey, "not a stored value");
        Assert.Equal(-1, EncryptedPlayerPrefs.GetInt("HighScoreKey", -1));
    }

    [Fact]
    public void MainThreadDispatcherRunsOtherThreadsActionsAtTheNextFrame()
    {
        MainThreadDispatcher.Create();
        // A second Create must not fail, and the object can then be found by name.
        MainThreadDispatcher.Create();
        Assert.NotNull(GameObject.Find("MainThreadDispatcher"));
        Engine.Frame();
        int mainThread = Environment.CurrentManagedThreadId;
        int ranOn = 0;
        // The action is queued from a worker thread that is waited on, yet it must not run until
        // the next frame, and then only on the test's thread.
        Task.Run(() => MainThreadDispatcher.Dispatch(() => ranOn = Environment.CurrentManagedThreadId)).Wait();
        Assert.Equal(0, ranOn);
        Engine.Frame();
        Assert.Equal(mainThread, ranOn);
    }

    [Fact]
    public void PoolComponentReusesInactiveChildrenAndGrowsWhenNoneIsFree()
    {
        PoolComponent pool = new GameObject("Pool").AddComponent<PoolComponent>();
        // The private Prefab field is set through reflection.
        typeof(PoolComponent).GetField("Prefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pool, Engine.Prefab(new GameObject("Button")));

        GameObject first = pool.GetPooledObject();
        Assert.Same(pool.transform, first.transform.parent);
        Assert.True(first.activeSelf);
        first.SetActive(false);
        // A deactivated child is handed out again and reactivated.
        Assert.Same(first, pool.GetPooledObject());
        Assert.True(first.activeSelf);

        // With the only child active, the pool grows to two children.
        GameObject second = pool.GetPooledObject();
        Assert.NotSame(first, second);
        Assert.Equal(2, pool.transform.childCount);
    }

    [Fact]
    public void AnalyticsManagerLogsTheThreeLimitFailuresAndNothingForAcceptedEvents()
    {
        AnalyticsManager analytics = new GameObject("Analytics").AddComponent<AnalyticsManager>();
        string output = Printed(() =>
        {
            // Eleven parameters, a 500-character value and 101 events in a row each hit one limit.
            analytics.SendCustomEvent("items", Enumerable.Range(0, 11).ToDictionary(i => "p" + i, i => (object)i));
            analytics.SendCustomEvent("size", new Dictionary<string, object> { { "k", new string('x', 500) } });
            Enumerable.Range(0, 101).ToList().ForEach(i => analytics.SendCustomEvent("tick", new Dictionary<string, object> { { "n", i } }));
        });
        string[] logged = output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(line => !line.StartsWith("[Analytics]")).ToArray();
        // Among lines without the [Analytics] tag, those starting with If must end, after the last
        // dot, with the three failure names in this order; exactly six such lines are allowed in
        // all.
        Assert.Equal(new[] { "TooManyItems", "SizeLimitReached", "TooManyRequests" }, logged.Where(line => line.StartsWith("If")).Select(line => line.Split('.').Last()));
        Assert.Equal(6, logged.Length);
    }

    static StoreManager.ProductDefinition[] NoAds = new[]
    {
        new StoreManager.ProductDefinition { Id = "no.ads", ProductType = ProductType.NonConsumable, StoreIds = new IDs { { "no.adds.mac", "MacAppStore" } } }
    };

    [Fact]
    public void UnpaidStorePurchaseFailsAndRestoresNothing()
    {
        StoreManager store = new GameObject("Store").AddComponent<StoreManager>();
        store.Initialize(NoAds);
        Engine.Frame();
        Product product = store.GetProductById("no.ads");
        Assert.True(product.availableToPurchase);
        Assert.False(store.HasPurchasedProduct("no.ads"));

        store.BuyProduct(product);
        // The purchase counts as processing until the next frame, when the unpaid store fails it
        // and nothing becomes the last purchase.
        Assert.True(store.IsProcessingPurchase());
        Engine.Frame();
        Assert.False(store.IsProcessingPurchase());
        Assert.Null(store.GetLastPurchasedProduct());

        bool? restored = null;
        store.RestorePurchases(success => restored = success);
        Engine.Frame();
        // Restoring still reports success.
        Assert.True(restored);
    }

    internal class PayingStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public IStoreListener Listener;
        public Product Paid;
        public ProductCollection products { get; set; }
        public void InitiatePurchase(Product product)
        {
            // Gives the product a receipt, then answers through the listener later via
            // Engine.Later instead of inside the call.
            product.receipt = "paid-receipt";
            Paid = product;
            Engine.Later(() => Listener.ProcessPurchase(new PurchaseEventArgs(Paid)));
        }
        /// <summary>
        /// Because the fake casts itself, only interfaces this class implements can be requested.
        /// </summary>
        public T GetExtension<T>() { return (T)(object)this; }
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        public void RestoreTransactions(Action<bool> callback) { }
    }

    [Fact]
    public void PayingStorePurchaseBecomesTheLastPurchasedProduct()
    {
        StoreManager store = new GameObject("Store").AddComponent<StoreManager>();
        Product product = new Product(new ProductDefinition("no.ads", ProductType.NonConsumable), new ProductMetadata("$1.99", "No ads", "Removes ads", "USD", 1.99m), null);
        PayingStore paying = new PayingStore { Listener = store, products = new ProductCollection(new[] { product }) };
        // OnInitialized hands the fake to StoreManager as both controller and extension provider,
        // without calling Initialize.
        store.OnInitialized(paying, paying);

        store.BuyProduct(product);
        Engine.Frame();
        Assert.False(store.IsProcessingPurchase());
        // After the frame, the product bought from the fake, with its receipt, is the last
        // purchase.
        Assert.Same(paying.Paid, store.GetLastPurchasedProduct());
        Assert.True(store.GetLastPurchasedProduct().hasReceipt);
    }
}
