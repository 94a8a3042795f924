/*
 * Groups item numbers under one company. The items sit in a sorted set, which drops duplicates and
 * keeps ascending order. The constructor seeds the set with a first item, so count starts at 1.
 */
using System.Collections.Generic;

namespace brilarex.program
{
    public class c_shop_buy
    {
        protected readonly int _company;
        protected SortedSet<int> _items;

        public int company
        {
            get { return _company; }
        }

        public void add(int item)
        {
            _items.Add(item);
        }

        public void remove(int item)
        {
            _items.Remove(item);
        }

        public int count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Returns the live set itself, so adding or removing through it also changes count.
        /// </summary>
        public SortedSet<int> items
        {
            get { return _items; }
        }

        public c_shop_buy(int company, int item)
        {
            _company = company;
            _items = new SortedSet<int>();
            _items.Add(item);
        }
    }
}
