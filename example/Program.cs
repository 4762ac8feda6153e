/*
 * Builds an Order from eight command-line arguments, echoes the name of every change notice the
 * order raises, and prints its effective limit price. Market data is filled first, then the side,
 * then the limit price's auto-price type and value. Numbers parse with the invariant culture, so
 * the decimal separator is always a dot.
 */
using System;
using System.Globalization;
using QuadaRo.Domain.OX.Managed;

namespace Example
{
    /// <summary>
    /// Fills an order as a front end does and prints its notices and its effective limit price.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any other count prints usage and exits with 2. A bad number or enum name throws from
            // Parse and is not caught.
            if (args.Length != 8)
            {
                Console.WriteLine("usage: Example <action> <auto-price type> <price value> <bid> <ask> <last> <price scale> <min move>");
                return 2;
            }
            CultureInfo inv = CultureInfo.InvariantCulture;

            Order order = new Order();
            order.PropertyChanged += (sender, e) => Console.WriteLine(e.PropertyName);

            order.MarketData.Bid.Value        = double.Parse(args[3], inv);
            order.MarketData.Ask.Value        = double.Parse(args[4], inv);
            order.MarketData.Last.Value       = double.Parse(args[5], inv);
            order.MarketData.PriceScale.Value = double.Parse(args[6], inv);
            order.MarketData.MinMove.Value    = int.Parse(args[7], inv);

            order.OrderAction.Value          = Enum.Parse<OrderAction>(args[0]);
            order.LimitPrice.Value.PriceType = Enum.Parse<AutoPrice>(args[1]);
            order.LimitPrice.Value.Value     = double.Parse(args[2], inv);

            // With arguments Buy Join 2 10 11 10.4 0.01 5 this prints 10, the bid, matching the
            // Join buy row of the order tests.
            Console.WriteLine(order.EffectiveLimitPrice.ToString(inv));
            return 0;
        }
    }
}
