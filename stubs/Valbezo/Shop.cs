// Stand-in for the billing service's shop: an in-memory catalogue that the start fills. Unpaid: nothing is owned
// unless a test's own call sets it.
using System;
using System.Collections.Generic;

namespace Valbezo
{
    public class Shop
    {
        private static Shop _instance = null;
        public static Shop Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Shop();
                }
                return _instance;
            }
        }

        private List<ShopEntry> _entries = new List<ShopEntry>();

        public void SetCatalogue(params ShopEntry[] entries)
        {
            _entries = new List<ShopEntry>(entries);
        }

        public List<ShopEntry> GetShopEntriesWithTag(string tag)
        {
            return _entries.FindAll(entry => entry.HasTag(tag));
        }

        /// <summary>
        /// Null when no entry sells an item of that name.
        /// </summary>
        public GameItem GetGameItem(string name)
        {
            ShopEntry entry = _entries.Find(e => e.Item.Name == name);
            return entry == null ? null : entry.Item;
        }
    }

    public class ShopEntry
    {
        private bool _nonConsumable;
        private string[] _tags;

        public ShopEntry(string name, GameItem item, bool nonConsumable, params string[] tags)
        {
            Name = name;
            Item = item;
            _nonConsumable = nonConsumable;
            _tags = tags;
        }

        public string Name { get; private set; }

        public GameItem Item { get; private set; }

        /// <summary>
        /// The items to own before this entry can be bought.
        /// </summary>
        public List<GameItem> Dependencies { get; } = new List<GameItem>();

        public bool NonConsumableAndOwned => _nonConsumable && Item.IsOwned;

        public bool HasTag(string tag)
        {
            return Array.IndexOf(_tags, tag) >= 0;
        }

        public bool DependenciesAreSatisfied(bool verbose)
        {
            return Dependencies.TrueForAll(item => item.IsOwned);
        }
    }

    public class GameItem
    {
        public GameItem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsOwned { get; internal set; }
    }
}
