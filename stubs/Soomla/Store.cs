// Stand-in for the Soomla store (not the store): nothing is bought here, so every balance is 0
// unless a test's own call gives an item.
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        private static Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId)
        {
            return balances.TryGetValue(itemId, out int balance) ? balance : 0;
        }

        /// <summary>For tests only.</summary>
        public static void GiveItem(string itemId, int amount)
        {
            balances[itemId] = GetItemBalance(itemId) + amount;
        }
    }

    public class MarketItem
    {
        public string ProductId;
        public string MarketPriceAndCurrency;
    }
}
