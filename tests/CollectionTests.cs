/*
 * Checks two collection properties: an index-based one holding Price items and a string-keyed one
 * holding Orders. Each test records the notice names the collection raises and asserts their exact
 * order. HasValue is raised where the collection goes from empty to non-empty or back, element
 * changes bubble up, and an open batch holds notices back.
 */
using System.Collections.Generic;
using Xunit;

namespace QuadaRo.Domain.OX.Managed.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void CollectionPropertyAddsIndexesBubblesAndClears()
        {
            CollectionProperty<Price> prices = new CollectionProperty<Price>("Prices");
            List<string> names = Notices.Record(prices);
            Price first = new Price();

            prices.Add(first);
            prices.Add(new Price());
            // The first Add raises Value then HasValue as the list stops being empty; the second
            // raises only Value.
            Assert.Equal(new[] { "Value", "HasValue", "Value" }, names);
            Assert.Same(first, prices[0]);
            // Reads past the end and at a negative index both return null instead of throwing.
            Assert.Null(prices[2]);
            Assert.Null(prices[-1]);

            names.Clear();
            // Changing a field inside a held Price is forwarded as a Value notice on the
            // collection itself.
            first.PriceType = AutoPrice.Ask;
            Assert.Equal(new[] { "Value" }, names);

            names.Clear();
            // Clear raises only HasValue, not Value.
            prices.Clear();
            Assert.Equal(new[] { "HasValue" }, names);
            Assert.False(prices.HasValue);
        }

        [Fact]
        public void CollectionPropertyBatchHoldsHasValueUntilItCloses()
        {
            CollectionProperty<Price> prices = new CollectionProperty<Price>("Prices");
            List<string> names = Notices.Record(prices);

            // With the batch open, Add still raises Value at once but the HasValue notice is held
            // back. The first StartBatchUpdate(false) releases it, and the second adds nothing.
            prices.StartBatchUpdate(true);
            prices.Add(new Price());
            Assert.Equal(new[] { "Value" }, names);
            prices.StartBatchUpdate(false);
            prices.StartBatchUpdate(false);
            Assert.Equal(new[] { "Value", "HasValue" }, names);
        }

        [Fact]
        public void CollectionPropertyExAddsGetsRemovesAndClears()
        {
            CollectionPropertyEx<Order> orders = new CollectionPropertyEx<Order>("Orders");
            List<string> names = Notices.Record(orders);
            List<object> added = new List<object>();
            orders.OnAddNew += (sender, e) => added.Add(e.NewObject);
            Order a = new Order();
            Order b = new Order();

            orders.Add("IBM", a);
            orders.Add("MSFT", b);
            // The keyed collection raises Count where the list raised Value. OnAddNew receives
            // each new object in insertion order.
            Assert.Equal(new object[] { a, b }, added);
            Assert.Equal(new[] { "Count", "HasValue", "Count" }, names);
            Assert.Same(b, orders.Get("MSFT"));
            Assert.True(orders.ContainsKey("IBM"));
            // A missing key reads as null rather than throwing.
            Assert.Null(orders["GE"]);
            Assert.Equal(2, orders.Count);

            names.Clear();
            // Each removal raises Count, even the third, whose key is already gone. HasValue
            // follows the second removal's Count, when the collection empties.
            orders.Remove("MSFT");
            orders.Remove("IBM");
            orders.Remove("IBM");
            Assert.Equal(new[] { "Count", "Count", "HasValue", "Count" }, names);
            Assert.False(orders.ContainsKey("IBM"));

            orders.Add("IBM", a);
            names.Clear();
            orders.Clear();
            Assert.Equal(new[] { "HasValue" }, names);
            Assert.Equal(0, orders.Count);
        }

        [Fact]
        public void CollectionPropertyExRefusedInsertsChangeAndRaiseNothing()
        {
            CollectionPropertyEx<Order> orders = new CollectionPropertyEx<Order>("Orders");
            Order a = new Order();
            orders.Add("IBM", a);
            List<string> names = Notices.Record(orders);
            int added = 0;
            orders.OnAddNew += (sender, e) => added++;

            // A duplicate key and a null key are both refused: the first entry stays, and neither
            // OnAddNew nor any notice fires.
            orders.Add("IBM", new Order());
            orders.Add(null, new Order());
            Assert.Same(a, orders.Get("IBM"));
            Assert.Equal(1, orders.Count);
            Assert.Equal(0, added);
            Assert.Empty(names);
        }

        [Fact]
        public void CollectionPropertyExBatchHoldsNoticesUntilItCloses()
        {
            CollectionPropertyEx<Order> orders = new CollectionPropertyEx<Order>("Orders");
            List<string> names = Notices.Record(orders);
            int added = 0;
            orders.OnAddNew += (sender, e) => added++;

            // While the batch is open, Count notices and OnAddNew calls are held back. Closing it
            // raises a single HasValue for the net change from empty to one order.
            orders.StartBatchUpdate(true);
            orders.Add("IBM", new Order());
            orders.Add("MSFT", new Order());
            orders.Remove("MSFT");
            Assert.Empty(names);
            Assert.Equal(0, added);
            orders.StartBatchUpdate(false);
            Assert.Equal(new[] { "HasValue" }, names);
            Assert.Equal(1, orders.Count);
        }
    }
}
