// Stand-in for the Android native plugin and the Google Play services it reaches: sign-in, achievements
// and billing. Sign-in connects at once; achievements are kept in memory; billing answers unpaid, so a
// purchase fails and nothing is owned, unless a test's own call lets purchases go through.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    // One instance a type, on its own object that outlives scene loads.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var holder = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    GPConnectionState state;

    public static GPConnectionState State => Instance.state;

    public void Connect() => state = GPConnectionState.STATE_CONNECTED;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    internal readonly List<string> achievements = new List<string>();

    public void UnlockAchievement(string achievementId)
    {
        if (!achievements.Contains(achievementId))
            achievements.Add(achievementId);
    }

    /// <summary>
    /// Prints the unlocked list to the console instead of opening Google Play's achievements
    /// screen.
    /// </summary>
    public void ShowAchievementsUI() => Console.WriteLine("Achievements unlocked: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));

    public void ResetAllAchievements() => achievements.Clear();
}

public class BillingResult
{
    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }

    public int response { get; }
    public string message { get; }
    public GooglePurchaseTemplate purchase { get; }
    public bool isSuccess => response == 0;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string Title;
}

public class AndroidInventory
{
    internal readonly List<string> purchased = new List<string>();

    public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();

    public bool IsProductPurchased(string SKU) => purchased.Contains(SKU);
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    public static Action<BillingResult> ActionProductPurchased = delegate { };
    public static Action<BillingResult> ActionProductConsumed = delegate { };
    public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

    // Set by tests alone: no start, setting or command lets a purchase go through.
    internal bool paid;

    public static AndroidInAppPurchaseManager Client => Instance;

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    public void AddProduct(string SKU) => Inventory.Products.Add(new GoogleProductTemplate { Title = SKU });

    /// <summary>
    /// Ignores the public key and reports billing set up at once, where the plugin would connect to
    /// Google Play billing and answer later.
    /// </summary>
    public void Connect(string base64EncodedPublicKey) => ActionBillingSetupFinished(new BillingResult(0, "Billing set up"));

    public void RetrieveProducDetails() => ActionRetrieveProducsFinished(new BillingResult(0, "Products retrieved"));

    public void Purchase(string SKU)
    {
        if (!paid)
        {
            ActionProductPurchased(new BillingResult(1, "Not paid"));
            return;
        }
        Inventory.purchased.Add(SKU);
        ActionProductPurchased(new BillingResult(0, "Purchased", new GooglePurchaseTemplate { SKU = SKU }));
    }

    public void Consume(string SKU)
    {
        if (Inventory.purchased.Remove(SKU))
            ActionProductConsumed(new BillingResult(0, "Consumed", new GooglePurchaseTemplate { SKU = SKU }));
        else
            ActionProductConsumed(new BillingResult(8, "Item not owned"));
    }
}

public static class AndroidMessage
{
    // Prints the dialog that the plugin would show.
    public static void Create(string title, string message) => Console.WriteLine(title + ": " + message);
}
