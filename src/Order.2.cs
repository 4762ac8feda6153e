/*
 * Defines the order action and order type enums and OrderLeg, a model made of twelve observable
 * property objects. The constructor creates all twelve and subscribes each one to a single
 * handler. That handler relays their changes as change notifications raised by the leg itself.
 * Limit and stop prices start out holding fresh Price instances. Because the fields are readonly,
 * Reset clears each property in place and leaves every subscription attached.
 */
namespace QuadaRo.Domain.OX.Managed
{
    /// <summary>
    /// Each member has an explicit integer value, so its number stays the same wherever the enum is
    /// stored or cast.
    /// </summary>
    public enum OrderAction
    {
        Buy = 0,
        Sell = 1,
        Short = 2,
        Cover = 3
    };

    /// <summary>
    /// The explicit integer values fix each order type's number in the same way as OrderAction.
    /// </summary>
    public enum OrderType
    {
        Limit = 0,
        Market = 1,
        StopLimit = 2,
        StopMarket = 3
    };

    public class OrderLeg :
        Model
    {
        /// <summary>
        /// Returns a fixed label rather than any field value, so a leg's text never shows its
        /// symbol or prices.
        /// </summary>
        public override string ToString()
        {
            return "OrderLeg";
        }

        /// <summary>
        /// Notifications named "Enable" or "HasValue" are dropped. Every other notification from a
        /// child property is re-raised on the leg under the text that sender.ToString() returns, so
        /// listeners on the leg hear about value changes without subscribing to each property.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Enable" || args.PropertyName == "HasValue")
                return;
            RaisePropertyChanged(sender.ToString());
        }

        /// <summary>
        /// All twelve properties are built here and never replaced, so the single subscription made
        /// for each lasts as long as the leg.
        /// </summary>
        public OrderLeg()
        {
            _symbol = new SimpleClassProperty<string>("Symbol");
            _symbol.PropertyChanged += OnPropertyChanged;
            _basesymbol = new SimpleClassProperty<string>("BaseSymbol");
            _basesymbol.PropertyChanged += OnPropertyChanged;
            _strikeprice = new SimpleValueProperty<double>("StrikePrice");
            _strikeprice.PropertyChanged += OnPropertyChanged;
            _expirationdate = new SimpleValueProperty<double>("ExpirationDate");
            _expirationdate.PropertyChanged += OnPropertyChanged;
            _put = new SimpleValueProperty<bool>("IsPut");
            _put.PropertyChanged += OnPropertyChanged;
            _quantity = new SimpleValueProperty<int>("Quantity");
            _quantity.PropertyChanged += OnPropertyChanged;
            _filledQuantity = new SimpleValueProperty<int>("FilledQuantity");
            _filledQuantity.PropertyChanged += OnPropertyChanged;
            // Setting a new Price as the starting value means LimitPrice.Value is not null right
            // after construction; the same holds for StopPrice below.
            _limitPrice = new SimpleClassProperty<Price>("LimitPrice") { Value = new Price() };
            _limitPrice.PropertyChanged += OnPropertyChanged;
            _stopPrice = new SimpleClassProperty<Price>("StopPrice") { Value = new Price() };
            _stopPrice.PropertyChanged += OnPropertyChanged;
            _orderType = new SimpleValueProperty<OrderType>("OrderType");
            _orderType.PropertyChanged += OnPropertyChanged;
            _orderAction = new SimpleValueProperty<OrderAction>("OrderAction");
            _orderAction.PropertyChanged += OnPropertyChanged;
            _displayOrderAction = new SimpleClassProperty<string>("DisplayOrderAction");
            _displayOrderAction.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Resets each property object rather than creating new ones. Outside holders of these
        /// objects keep valid references, and any notifications the resets raise still pass through
        /// OnPropertyChanged.
        /// </summary>
        public void Reset()
        {
            _symbol.Reset();
            _basesymbol.Reset();
            _strikeprice.Reset();
            _expirationdate.Reset();
            _put.Reset();
            _quantity.Reset();
            _filledQuantity.Reset();
            _limitPrice.Reset();
            _stopPrice.Reset();
            _orderType.Reset();
            _orderAction.Reset();
            _displayOrderAction.Reset();
        }

        /// <summary>
        /// The getters hand out the property objects themselves, so callers read and write Value
        /// directly on them.
        /// </summary>
        public SimpleClassProperty<string> Symbol
        {
            get { return _symbol; }
        }

        public SimpleClassProperty<string> BaseSymbol
        {
            get { return _basesymbol; }
        }

        public SimpleValueProperty<double> StrikePrice
        {
            get { return _strikeprice; }
        }

        public SimpleValueProperty<double> ExpirationDate
        {
            get { return _expirationdate; }
        }

        public SimpleValueProperty<bool> IsPut
        {
            get { return _put; }
        }

        public SimpleValueProperty<int> Quantity
        {
            get { return _quantity; }
        }

        public SimpleValueProperty<int> FilledQuantity
        {
            get { return _filledQuantity; }
        }

        public SimpleClassProperty<Price> LimitPrice
        {
            get { return _limitPrice; }
        }

        public SimpleClassProperty<Price> StopPrice
        {
            get { return _stopPrice; }
        }

        public SimpleValueProperty<OrderType> OrderType
        {
            get { return _orderType; }
        }

        public SimpleValueProperty<OrderAction> OrderAction
        {
            get { return _orderAction; }
        }

        public SimpleClassProperty<string> DisplayOrderAction
        {
            get { return _displayOrderAction; }
        }


        /// <summary>
        /// Readonly makes each property object fixed for the life of the leg, which the
        /// constructor's one-time subscriptions rely on.
        /// </summary>
        private readonly SimpleClassProperty<string> _symbol;
        private readonly SimpleClassProperty<string> _basesymbol;
        private readonly SimpleValueProperty<double> _strikeprice;
        private readonly SimpleValueProperty<double> _expirationdate;
        private readonly SimpleValueProperty<bool> _put;
        private readonly SimpleValueProperty<int> _quantity;
        private readonly SimpleValueProperty<int> _filledQuantity;
        private readonly SimpleClassProperty<Price> _limitPrice;
        private readonly SimpleClassProperty<Price> _stopPrice;
        private readonly SimpleValueProperty<OrderType> _orderType;
        private readonly SimpleValueProperty<OrderAction> _orderAction;
        private readonly SimpleClassProperty<string> _displayOrderAction;
    } // class OrderLeg
} // namespace QuadaRo.Domain.OX.Managed
