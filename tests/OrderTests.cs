/*
 * Checks Order and OrderLeg: the notices raised under field names, what Reset keeps, and how
 * CompareTo picks its key. Above all, it checks how EffectiveLimitPrice, EffectiveStopPrice and
 * EffectiveIfTouchPrice derive from the auto-price type, the side and the market data. Quoted
 * builds the fixed quote every price test shares, and the expected figures are traced from it.
 */
using System.Collections.Generic;
using Xunit;

namespace QuadaRo.Domain.OX.Managed.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Bid 10, ask 11, last 10.4; price scale 0.01 and min move 5 make one tick offset of
        /// 0.05, so a price value of 2 gives an offset of 0.1.
        /// </summary>
        private static Order Quoted(OrderAction action, AutoPrice type, double value)
        {
            Order order = new Order();
            order.MarketData.Bid.Value = 10;
            order.MarketData.Ask.Value = 11;
            order.MarketData.Last.Value = 10.4;
            order.MarketData.PriceScale.Value = 0.01;
            order.MarketData.MinMove.Value = 5;
            // A new Order already holds a Price in LimitPrice, so its type and value are set in
            // place rather than by assigning a Price.
            order.OrderAction.Value = action;
            order.LimitPrice.Value.PriceType = type;
            order.LimitPrice.Value.Value = value;
            return order;
        }

        [Fact]
        public void EachFieldChangeIsRaisedOnTheOrderUnderTheFieldName()
        {
            Order order = new Order();

            // Each Simple field, once enabled and set, raises at least one notice on the order,
            // and every such notice carries that field's name.
            foreach ((string name, List<string> raised) in Notices.RaisedByEachField(order))
            {
                Assert.NotEmpty(raised);
                Assert.All(raised, n => Assert.Equal(name, n));
            }

            List<string> names = Notices.Record(order);
            // Changes inside nested objects surface under the order's member name: SymbolName
            // inside Symbol, and Value inside the limit Price.
            order.Symbol.SymbolName.Value = "IBM";
            order.LimitPrice.Value.Value = 3;
            Assert.Equal(new[] { "Symbol", "LimitPrice" }, names);
        }

        [Fact]
        public void ResetClearsEntryFieldsAndKeepsIdentity()
        {
            Order order = new Order();
            order.OrderID.Value = "O1";
            order.ClientID.Value = "C1";
            order.Account.Value = "A1";
            order.OrderStatus.Value = 2;
            order.Quantity.Value = 100;
            order.Route.Value = "ISLD";
            order.CanSupportPostMarketForSTIB.Value = 1;
            order.Legs.Add(new OrderLeg());

            // Reset keeps OrderID, ClientID, Account and OrderStatus. It clears the entry fields,
            // the limit price, CanSupportPostMarketForSTIB and the legs.
            order.Reset();
            Assert.Equal("O1", (string)order.OrderID);
            Assert.Equal("C1", (string)order.ClientID);
            Assert.Equal("A1", (string)order.Account);
            Assert.Equal(2, (int)order.OrderStatus);
            Assert.False(order.Quantity.HasValue || order.Route.HasValue || order.LimitPrice.HasValue);
            Assert.False(order.CanSupportPostMarketForSTIB.HasValue);
            Assert.Empty(order.Legs);
        }

        [Fact]
        public void CompareToUsesOrderIdAndElseClientId()
        {
            Order a = new Order();
            Order b = new Order();
            a.ClientID.Value = "C2";
            b.ClientID.Value = "C1";
            // With no order ids, the client ids decide: "C2" comes after "C1". With only a's id
            // set, the result stays positive. Once both have ids they decide, "O1" before "O2",
            // and a string equal to a's order id gives 0.
            Assert.True(a.CompareTo(b) > 0);

            a.OrderID.Value = "O1";
            Assert.True(a.CompareTo(b) > 0);
            b.OrderID.Value = "O2";
            Assert.True(a.CompareTo(b) < 0);
            Assert.Equal(0, a.CompareTo("O1"));
        }

        [Fact]
        public void BatchUpdateRaisesOncePerChange()
        {
            Order order = new Order();
            List<string> names = Notices.Record(order);

            // The repeated true raises nothing, so three assignments give two notices.
            order.BatchUpdate = true;
            order.BatchUpdate = true;
            order.BatchUpdate = false;
            Assert.Equal(new[] { "BatchUpdate", "BatchUpdate" }, names);
        }

        /// <summary>
        /// The offset is value × PriceScale × MinMove = 2 × 0.01 × 5 = 0.1, and Off gives the raw
        /// 2. Join gives buy 10 and sell 11; Improve moves into the spread, Cover 10.1 and Short
        /// 10.9; Split is the mid, 10.5. Shave gives buy 11 - 0.1 and sell 10 + 0.1; HitTake
        /// crosses to 11 and 10, and HitTakePlus goes one offset further, 11.1 and 9.9. Delta types
        /// add the offset to a quote. D types use the raw 2 instead, so ImproveD buy gives 12.
        /// Delta and DeltaD with no base give 0.
        /// </summary>
        [Theory]
        [InlineData(AutoPrice.Off, OrderAction.Buy, 2)]
        [InlineData(AutoPrice.Join, OrderAction.Buy, 10)]
        [InlineData(AutoPrice.Join, OrderAction.Sell, 11)]
        [InlineData(AutoPrice.Improve, OrderAction.Cover, 10.1)]
        [InlineData(AutoPrice.Improve, OrderAction.Short, 10.9)]
        [InlineData(AutoPrice.Split, OrderAction.Sell, 10.5)]
        [InlineData(AutoPrice.Shave, OrderAction.Buy, 10.9)]
        [InlineData(AutoPrice.Shave, OrderAction.Sell, 10.1)]
        [InlineData(AutoPrice.HitTake, OrderAction.Buy, 11)]
        [InlineData(AutoPrice.HitTake, OrderAction.Sell, 10)]
        [InlineData(AutoPrice.HitTakePlus, OrderAction.Buy, 11.1)]
        [InlineData(AutoPrice.HitTakePlus, OrderAction.Sell, 9.9)]
        [InlineData(AutoPrice.Bid, OrderAction.Buy, 10)]
        [InlineData(AutoPrice.Ask, OrderAction.Buy, 11)]
        [InlineData(AutoPrice.Last, OrderAction.Buy, 10.4)]
        [InlineData(AutoPrice.DeltaBid, OrderAction.Sell, 10.1)]
        [InlineData(AutoPrice.DeltaAsk, OrderAction.Sell, 11.1)]
        [InlineData(AutoPrice.DeltaLast, OrderAction.Sell, 10.5)]
        [InlineData(AutoPrice.ImproveD, OrderAction.Buy, 12)]
        [InlineData(AutoPrice.ImproveD, OrderAction.Sell, 9)]
        [InlineData(AutoPrice.ShaveD, OrderAction.Buy, 9)]
        [InlineData(AutoPrice.ShaveD, OrderAction.Sell, 12)]
        [InlineData(AutoPrice.HitTakePlusD, OrderAction.Buy, 13)]
        [InlineData(AutoPrice.HitTakePlusD, OrderAction.Sell, 8)]
        [InlineData(AutoPrice.Delta, OrderAction.Buy, 0)]
        [InlineData(AutoPrice.DeltaD, OrderAction.Buy, 0)]
        public void EffectiveLimitPriceFollowsTheAutoPriceAndSide(AutoPrice type, OrderAction action, double expected)
        {
            // Compared to nine decimal places, since sums such as 10 + 0.1 are not exact in binary
            // floating point.
            Assert.Equal(expected, Quoted(action, type, 2).EffectiveLimitPrice, 9);
        }

        /// <summary>
        /// These types add the limit offset, 0.1, or the raw 2 for D types, to the effective stop
        /// or if-touch price. A base of Off 12 gives 12.1 or 14; Bid gives 10 + 0.1 = 10.1; Last
        /// gives 10.4 + 2 = 12.4. A stop of type DeltaStop leads back to itself, so it yields only
        /// its own offset, 12 × 0.05 = 0.6, and adding 0.1 gives 0.7.
        /// </summary>
        [Theory]
        [InlineData(AutoPrice.DeltaStop, AutoPrice.Off, 0, 12.1)]
        [InlineData(AutoPrice.DeltaStop, AutoPrice.Bid, 0, 10.1)]
        [InlineData(AutoPrice.DeltaStop, AutoPrice.DeltaStop, 0, 0.7)]
        [InlineData(AutoPrice.DeltaLIT, AutoPrice.Off, 1, 12.1)]
        [InlineData(AutoPrice.DeltaLIT, AutoPrice.Ask, 1, 11.1)]
        [InlineData(AutoPrice.DeltaStopD, AutoPrice.Off, 0, 14)]
        [InlineData(AutoPrice.DeltaStopD, AutoPrice.Last, 0, 12.4)]
        [InlineData(AutoPrice.DeltaLITD, AutoPrice.Off, 1, 14)]
        [InlineData(AutoPrice.DeltaLITD, AutoPrice.Bid, 1, 12)]
        public void DeltaPricesAddToTheStopOrIfTouchPrice(AutoPrice type, AutoPrice baseType, int ifTouch, double expected)
        {
            Order order = Quoted(OrderAction.Buy, type, 2);
            // An ifTouch of 1 picks the if-touch price as the base; any other value picks the stop
            // price.
            Price basePrice = ifTouch == 1 ? order.IfTouchPrice.Value : order.StopPrice.Value;
            basePrice.PriceType = baseType;
            basePrice.Value = 12;
            Assert.Equal(expected, order.EffectiveLimitPrice, 9);
        }

        [Fact]
        public void StopAndIfTouchPricesReadTheirOwnPrices()
        {
            Order order = Quoted(OrderAction.Buy, AutoPrice.Off, 2);
            order.StopPrice.Value.Value = 12;
            order.IfTouchPrice.Value.PriceType = AutoPrice.Last;
            // The stop of type Off reads its raw 12. The if-touch price of type Last reads the
            // last trade, 10.4, though its own value was never set.
            Assert.Equal(12, order.EffectiveStopPrice, 9);
            Assert.Equal(10.4, order.EffectiveIfTouchPrice, 9);

            // After Reset the effective stop reads 0.
            order.StopPrice.Reset();
            Assert.Equal(0, order.EffectiveStopPrice);
        }

        /// <summary>
        /// A stop value of 2 gives an offset of 0.1 and an if-touch value of 4 gives 0.2; D types
        /// give the raw 2 or 4. A price whose base leads back to itself adds only its own offset.
        /// In the last row the two refer to each other, so each sums both offsets once: 0.1 + 0.2 =
        /// 0.3.
        /// </summary>
        [Theory]
        [InlineData(AutoPrice.DeltaStop, AutoPrice.Off, 0.1, 4)]
        [InlineData(AutoPrice.Off, AutoPrice.DeltaLIT, 2, 0.2)]
        [InlineData(AutoPrice.DeltaStopD, AutoPrice.Off, 2, 4)]
        [InlineData(AutoPrice.Off, AutoPrice.DeltaLITD, 2, 4)]
        [InlineData(AutoPrice.DeltaLIT, AutoPrice.DeltaStop, 0.3, 0.3)]
        public void StopAndIfTouchPricesThatLeadBackToThemselvesAddOnlyTheirOffset(AutoPrice stopType, AutoPrice ifTouchType, double stop, double ifTouch)
        {
            Order order = Quoted(OrderAction.Buy, AutoPrice.Off, 2);
            order.StopPrice.Value.PriceType = stopType;
            order.StopPrice.Value.Value = 2;
            order.IfTouchPrice.Value.PriceType = ifTouchType;
            order.IfTouchPrice.Value.Value = 4;
            Assert.Equal(stop, order.EffectiveStopPrice, 9);
            Assert.Equal(ifTouch, order.EffectiveIfTouchPrice, 9);
        }

        [Fact]
        public void OrderLegRaisesValueChangesUnderFieldNamesAndResets()
        {
            OrderLeg leg = new OrderLeg();

            foreach ((string name, List<string> raised) in Notices.RaisedByEachField(leg))
            {
                // Each field raises exactly one notice here, covering both enabling and setting
                // it.
                Assert.Equal(new[] { name }, raised);
            }

            List<string> names = Notices.Record(leg);
            // Reset raises no notices at all, yet leaves every field without a value.
            leg.Reset();
            Assert.Empty(names);
            Assert.All(Notices.Fields(leg), f => Assert.False((bool)f.Field.GetType().GetProperty("HasValue").GetValue(f.Field)));
        }
    }
}
