/*
 * Models one trading order as a set of named observable property wrappers, plus a symbol, position
 * info, a market-data quote and lists of legs, OCO peers and OSO children. The constructor builds
 * each wrapper and hooks it to OnPropertyChanged, which re-raises the change through the inherited
 * RaisePropertyChanged, so listeners on the order hear about edits to any hooked part. Reset
 * returns the listed wrappers to their reset state and empties whichever lists have been created.
 * The Effective* getters turn a Price setting into a number from the current MarketData quote and
 * the order's action. Delta types follow on to the stop or if-touch price. CompareTo sorts by
 * OrderID and falls back to ClientID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace QuadaRo.Domain.OX.Managed
{
    /// <summary>
    /// Each wrapper the constructor builds reports through this class's single handler, so a view
    /// can bind to one order object. IComparable lets lists of orders be sorted by the identifiers
    /// compared in CompareTo.
    /// </summary>
    public class Order : Model, IComparable
    {
        /// <summary>
        /// Created once in the constructor and never subscribed or reset here, so changes inside it
        /// are not re-raised as changes of the order.
        /// </summary>
        private readonly PositionInfo                _posinfo;
        private readonly Symbol                      _symbol;
        /// <summary>
        /// The quote that CalculateEffectivePrice reads Bid, Ask, Last, PriceScale and MinMove
        /// from. It is not subscribed, so a quote change raises nothing on the order, and the
        /// Effective* values must be read again to see it.
        /// </summary>
        private MarketData _marketData;
        /// <summary>
        /// In this class the Class wrapper holds strings and Prices and the Value wrapper holds
        /// numbers and enums. Each one is named and hooked in the constructor and exposed by a
        /// get-only property below.
        /// </summary>
        private readonly SimpleClassProperty<string> _duration;
        private readonly SimpleClassProperty<string> _brokerId;

        private readonly SimpleValueProperty<int> _quantity;
        private readonly SimpleValueProperty<int> _quantityLeft;
        
        private readonly SimpleValueProperty<OrderType>       _orderType;
    	private readonly SimpleValueProperty<OrderAction>     _orderAction;
        private readonly SimpleClassProperty<string>          _displayOrderAction;
        /// <summary>
        /// BuyState and SellState hold OrderAction values kept apart from _orderAction. The price
        /// calculation reads only _orderAction to decide the buy or sell side.
        /// </summary>
        private readonly SimpleValueProperty<OrderAction>    _buystate;
        private readonly SimpleValueProperty<OrderAction>    _sellstate;
        /// <summary>
        /// A plain double rather than a Price, so no auto or delta pricing applies to it and there
        /// is no Effective* getter for it.
        /// </summary>
        private readonly SimpleValueProperty<double>         _protectionPrice;
        /// <summary>
        /// The three Price-valued wrappers are the inputs to the Effective* getters. The delta
        /// price types also read _stopPrice and _iftouchPrice from inside the calculation,
        /// whichever price is being worked out.
        /// </summary>
        private readonly SimpleClassProperty<Price>          _limitPrice;
        private readonly SimpleClassProperty<Price>          _stopPrice;
        private readonly SimpleClassProperty<string>         _route;
        private readonly SimpleValueProperty<int>            _generatingApp;
        private readonly SimpleClassProperty<Price>          _iftouchPrice;
        private readonly SimpleValueProperty<double>         _expirationdate;
        private readonly SimpleValueProperty<double>         _durationdate;
        private readonly SimpleValueProperty<double>         _discretionaryprice;
        private readonly SimpleValueProperty<double>         _activationtime;
        private readonly SimpleValueProperty<double>         _activationendtime;
        private readonly SimpleValueProperty<int>            _trailingstoptype;
        private readonly SimpleValueProperty<double>         _trailingvalue;
        private readonly SimpleValueProperty<int>            _quantitytype;
        private readonly SimpleValueProperty<int>            _allornone;
        private readonly SimpleValueProperty<int>            _now;
        private readonly SimpleValueProperty<int>            _buyplussellminus;
        private readonly SimpleValueProperty<int>            _discretionary;
        private readonly SimpleValueProperty<int>            _nondisplay;
        private readonly SimpleValueProperty<int>            _shortexempt;
        private readonly SimpleValueProperty<int>            _subscriberonly;
		private readonly SimpleClassProperty<string>         _shortallocid;
		private readonly SimpleClassProperty<string>         _shortalloctag;
		private readonly SimpleClassProperty<string>         _condition;
        private readonly SimpleClassProperty<string>         _multilegordername;
		private readonly SimpleClassProperty<string>         _mmid;
		private readonly SimpleClassProperty<string>         _pegvalue;
		private readonly SimpleValueProperty<long>           _showonlyquantity;
		private readonly SimpleClassProperty<string>         _orderid;
		private readonly SimpleClassProperty<string>         _account;
		private readonly SimpleClassProperty<string>         _advancedOptions;
		private readonly SimpleValueProperty<int>            _putorcall;
		private readonly SimpleClassProperty<string>         _basesymbol;
		private readonly SimpleValueProperty<int>            _symbolbasecode;
		private readonly SimpleValueProperty<int>            _limitpricebasecode;
		private readonly SimpleValueProperty<double>         _strikeprice;
		private readonly SimpleValueProperty<int>            _orderopenclose;
		private readonly SimpleValueProperty<int>            _legno;
        private readonly SimpleValueProperty<double>         _entertedTime;
        private readonly SimpleValueProperty<int>            _filledQty;
        private readonly SimpleValueProperty<double>         _filledPrice;
        private readonly SimpleClassProperty<string>         _clientid;
        private readonly SimpleValueProperty<int>            _orderStatus;
        private readonly SimpleClassProperty<string>         _fundSource;
        private readonly SimpleClassProperty<string>         _lotSelectionMethod;
        private readonly SimpleClassProperty<string>         _taxationMethod;
        private readonly SimpleClassProperty<string>         _originator;
        private readonly SimpleClassProperty<string>         _groupName;
        private readonly SimpleClassProperty<string>         _triggeredBy;
	    /// <summary>
	    /// Not readonly because the PostMarketHoursOrder property can replace the whole wrapper.
	    /// </summary>
	    private SimpleValueProperty<int>                     _postMarketHoursOrder;
	    private SimpleValueProperty<short>                   _canSupportPostMarketForSTIB;

        /// <summary>
        /// The three collections start null and are created on first read through Legs, OSOChildren
        /// or OCO. Reset tests the fields so that it does not create them just to clear them.
        /// </summary>
        private BindingList<OrderLeg> _legs;
        private BindingList<Order>    _osoChildren;
        /// <summary>
        /// A LinkedList raises no change events, unlike the two BindingLists. Adding or removing
        /// OCO peers gives listeners no notice.
        /// </summary>
        private LinkedList<Order>     _oco;
        
        /// <summary>
        /// A plain back reference set only through OSOParent. Nothing here keeps it in step with
        /// the parent's OSOChildren list, so a caller linking orders must set both sides.
        /// </summary>
        private Order        _osoParent;
        /// <summary>
        /// Stored and announced by BatchUpdate. OnPropertyChanged does not check it, so wrapper
        /// changes keep being forwarded while it is true.
        /// </summary>
        private bool         _batchUpdate;

        /// <summary>
        /// Compares this instance with a specified <see cref="T:System.Object"/> and indicates whether this Name sorts before, after, or in the same position as that <see cref="T:System.Object"/> in the sort order.
        /// </summary>
        /// <returns>
        /// A signed number indicating the relative values of this instance and the value parameter: Value 
        /// Description Less than zero This instance precedes value in the sort order. Zero This instance is in the same position in the sort order as value. Greater than zero This instance follows value.
        /// </returns>
        /// <param name="obj">An <see cref="T:System.Object"/> to compare with this instance. </param><filterpriority>2</filterpriority>
        public int CompareTo(object obj)
        {
            // The as-cast yields null both for a null argument and for any object that is not an
            // Order, so both land in the same branch below.
            Order o = obj as Order;

            if (o == null)
            {
                // A non-Order compares equal to every order, so in a mixed list its place after
                // sorting is not defined by this method.
                return 0;
            }

            // OrderID decides only when both orders have a non-empty one. If either side lacks it,
            // both fall through to ClientID.
            string myName = OrderID.Value;

            if (!String.IsNullOrEmpty(myName) &&
                !String.IsNullOrEmpty(o.OrderID.Value))
            {
                // This is the culture-sensitive string comparison, not a numeric one. For example,
                // "100" sorts before "99" because '1' comes before '9' at the first character.
                return myName.CompareTo(o.OrderID.Value);
            }

            // Example: this order has OrderID "A7" and the other has an empty OrderID. The IDs are
            // then ignored and ClientID alone orders the pair.
            myName = ClientID.Value;

            // String.Compare accepts nulls: a null ClientID sorts before any string, and two nulls
            // compare equal.
            return String.Compare(myName, o.ClientID.Value);
        }

        /// <summary>
        /// Convinent ToString() for tracing
        /// </summary>
        /// <returns>The constant text "Order"</returns>
        public override String ToString()
        {
            return "Order";
        }
        /// <summary>
        /// Funnels every hooked wrapper and the Symbol into the order's own change notification.
        /// The name raised comes from sender.ToString(), not from args.PropertyName, so what
        /// listeners receive depends on each sender's ToString.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only this exact, case-sensitive name is dropped. Any other name, including a null or
            // empty one, is forwarded.
            if (args.PropertyName == "Enable")
                return;
            // Call parent class method to Raise PropertyChanged event if registered.
            RaisePropertyChanged(sender.ToString());
        }
        /// <summary>
        /// Builds every owned part and hooks each wrapper before the order is handed out. A new
        /// property needs its creation and hook here, a get-only accessor below and, if it should
        /// clear, a call in Reset.
        /// </summary>
        public Order()
        {
            _posinfo  = new PositionInfo();

            _symbol = new Symbol();
            // These defaults are set before the order subscribes to the Symbol just below, so they
            // raise no PropertyChanged on the order.
            _symbol.LotSize.Value = 1;
            _symbol.MinLot.Value  = 1;

            _symbol.SymbolWinningFactor.Value = 0;
            _symbol.SymbolLoosingFactor.Value = 0;

            // Created empty and left unsubscribed. Until it is filled, the auto price types
            // compute from whatever defaults MarketData starts with.
            _marketData                       = new MarketData();

            // From here on, any change the Symbol raises is re-raised on the order through
            // OnPropertyChanged.
            _symbol.PropertyChanged += OnPropertyChanged;

            _duration               = new SimpleClassProperty<string>("Duration");
            _duration.PropertyChanged += OnPropertyChanged;

            _brokerId               = new SimpleClassProperty<string>("BrokerID");
            _brokerId.PropertyChanged += OnPropertyChanged;

            _quantity               = new SimpleValueProperty<int> ("Quantity");
            _quantity.PropertyChanged += OnPropertyChanged;

            _quantityLeft           = new SimpleValueProperty<int> ("QuantityLeft");
            _quantityLeft.PropertyChanged += OnPropertyChanged;

            _orderType              = new SimpleValueProperty<OrderType> ("OrderType");
            _orderType.PropertyChanged += OnPropertyChanged;

            _orderAction            = new SimpleValueProperty<OrderAction> ("OrderAction");
            _orderAction.PropertyChanged += OnPropertyChanged;

            _displayOrderAction     = new SimpleClassProperty<string> ("DisplayOrderAction");
            _displayOrderAction.PropertyChanged += OnPropertyChanged;

            _buystate           = new SimpleValueProperty<OrderAction>("BuyState");
            _buystate.PropertyChanged += OnPropertyChanged;

            _sellstate          = new SimpleValueProperty<OrderAction>("SellState");
            _sellstate.PropertyChanged += OnPropertyChanged;

            _protectionPrice    = new SimpleValueProperty<double>("ProtectionPrice");
            _protectionPrice.PropertyChanged += OnPropertyChanged;

            // The Price wrappers start holding a fresh Price, so the Effective* getters have a
            // Price to compute from on a new order. The other wrappers start at whatever their own
            // constructors give.
            _limitPrice         = new SimpleClassProperty<Price>("LimitPrice")    { Value = new Price() };
            _limitPrice.PropertyChanged += OnPropertyChanged;

            _stopPrice          = new SimpleClassProperty<Price>("StopPrice")     { Value = new Price() };
            _stopPrice.PropertyChanged += OnPropertyChanged;

            _route              = new SimpleClassProperty<string>("Route");
            _route.PropertyChanged += OnPropertyChanged;

            _generatingApp      = new SimpleValueProperty<int>("GeneratingApp");
            _generatingApp.PropertyChanged += OnPropertyChanged;

            _iftouchPrice       = new SimpleClassProperty<Price>("IfTouchPrice") { Value = new Price() };
            _iftouchPrice.PropertyChanged += OnPropertyChanged;

            _expirationdate      = new SimpleValueProperty<double>("ExpirationDate");
            _expirationdate.PropertyChanged += OnPropertyChanged;

            _durationdate        = new SimpleValueProperty<double>("DurationDate");
            _durationdate.PropertyChanged += OnPropertyChanged;

            _discretionaryprice  = new SimpleValueProperty<double>("DiscretionaryPrice");
            _discretionaryprice.PropertyChanged += OnPropertyChanged;

            _activationtime      = new SimpleValueProperty<double>("ActivationTime");
            _activationtime.PropertyChanged += OnPropertyChanged;

            _activationendtime   = new SimpleValueProperty<double>("ActivationEndTime");
            _activationendtime.PropertyChanged += OnPropertyChanged;

            _trailingvalue       = new SimpleValueProperty<double>("TrailingValue");
            _trailingvalue.PropertyChanged += OnPropertyChanged;

            _quantitytype        = new SimpleValueProperty<int>("QuantityType");
            _quantitytype.PropertyChanged += OnPropertyChanged;

            _allornone           = new SimpleValueProperty<int>("AllOrNone");
            _allornone.PropertyChanged += OnPropertyChanged;

            _now                 = new SimpleValueProperty<int>("NOW");
            _now.PropertyChanged += OnPropertyChanged;

            _buyplussellminus    = new SimpleValueProperty<int>("BuyPlusSellMinus");
            _buyplussellminus.PropertyChanged += OnPropertyChanged;

            _discretionary       = new SimpleValueProperty<int>("Discretionary");
            _discretionary.PropertyChanged += OnPropertyChanged;

            _nondisplay          = new SimpleValueProperty<int>("NonDisplay");
            _nondisplay.PropertyChanged += OnPropertyChanged;

            _shortexempt         = new SimpleValueProperty<int>("ShortExempt");
            _shortexempt.PropertyChanged += OnPropertyChanged;

            _subscriberonly      = new SimpleValueProperty<int>("SubscriberOnly");
            _subscriberonly.PropertyChanged += OnPropertyChanged;

            _trailingstoptype    = new SimpleValueProperty<int>("TrailingStopType");
            _trailingstoptype.PropertyChanged += OnPropertyChanged;

            _mmid                = new SimpleClassProperty<string>("MMID");
            _mmid.PropertyChanged += OnPropertyChanged;

            _pegvalue            = new SimpleClassProperty<string>("PegValue");
            _pegvalue.PropertyChanged += OnPropertyChanged;

            _multilegordername   = new SimpleClassProperty<string>("MultiLegOrderName");
            _multilegordername.PropertyChanged += OnPropertyChanged;

            _condition           = new SimpleClassProperty<string>("Condition");
            _condition.PropertyChanged += OnPropertyChanged;

            _shortallocid        = new SimpleClassProperty<string>("ShortAllocID");
            _shortallocid.PropertyChanged += OnPropertyChanged;

            _shortalloctag       = new SimpleClassProperty<string>("ShortAllocTag");
            _shortalloctag.PropertyChanged += OnPropertyChanged;

            _showonlyquantity    = new SimpleValueProperty<long>("ShowOnlyQuantity");
            _showonlyquantity.PropertyChanged += OnPropertyChanged;

            _orderid             = new SimpleClassProperty<string>("OrderID");
            _orderid.PropertyChanged += OnPropertyChanged;

            _clientid            = new SimpleClassProperty<string>("ClientID");
            _clientid.PropertyChanged += OnPropertyChanged;

            _orderStatus         = new SimpleValueProperty<int>("OrderStatus");
            _orderStatus.PropertyChanged += OnPropertyChanged;

            _account             = new SimpleClassProperty<string>("Account");
            _account.PropertyChanged += OnPropertyChanged;

            _advancedOptions     = new SimpleClassProperty<string>("AdvancedOptions");
            _advancedOptions.PropertyChanged += OnPropertyChanged;

            _putorcall           = new SimpleValueProperty<int>("PutOrCall");
            _putorcall.PropertyChanged += OnPropertyChanged;

            _basesymbol          = new SimpleClassProperty<string>("BaseSymbol");
            _basesymbol.PropertyChanged += OnPropertyChanged;

            _symbolbasecode      = new SimpleValueProperty<int>("SymbolBasecode");
            _symbolbasecode.PropertyChanged += OnPropertyChanged;

            _limitpricebasecode  = new SimpleValueProperty<int>("LimitPriceBasecode");
            _limitpricebasecode.PropertyChanged += OnPropertyChanged;

            _strikeprice         = new SimpleValueProperty<double>("StrikePrice");
            _strikeprice.PropertyChanged += OnPropertyChanged;

            _orderopenclose      = new SimpleValueProperty<int>("OrderOpenClose");
            _orderopenclose.PropertyChanged += OnPropertyChanged;

            _legno               = new SimpleValueProperty<int>("LegNo");
            _legno.PropertyChanged += OnPropertyChanged;
            _entertedTime        = new SimpleValueProperty<double>("EntertedTime");
            _entertedTime.PropertyChanged += OnPropertyChanged;
            _filledQty           = new SimpleValueProperty<int>("FilledQty");
            _filledQty.PropertyChanged += OnPropertyChanged;
            _filledPrice         = new SimpleValueProperty<double>("FilledPrice");
            _filledPrice.PropertyChanged += OnPropertyChanged;           
            _fundSource          = new SimpleClassProperty<string>("FundSource");
            _fundSource.PropertyChanged += OnPropertyChanged;
            _taxationMethod      = new SimpleClassProperty<string>("TaxationMethod");
            _taxationMethod.PropertyChanged += OnPropertyChanged;
            _lotSelectionMethod  = new SimpleClassProperty<string>("LotSelectionMethod");
            _lotSelectionMethod.PropertyChanged += OnPropertyChanged;
            _originator          = new SimpleClassProperty<string>("Originator");
            _originator.PropertyChanged += OnPropertyChanged;

            _triggeredBy         = new SimpleClassProperty<string>("TriggeredBy");
            _triggeredBy.PropertyChanged += OnPropertyChanged;

            _groupName           = new SimpleClassProperty<string>("GroupName");
            _groupName.PropertyChanged += OnPropertyChanged;

            _postMarketHoursOrder = new SimpleValueProperty<int>("PostMarketHoursOrder");
            _postMarketHoursOrder.PropertyChanged += OnPropertyChanged;

            _canSupportPostMarketForSTIB = new SimpleValueProperty<short>("CanSupportPostMarketForSTIB");
            _canSupportPostMarketForSTIB.PropertyChanged += OnPropertyChanged;

            // Matches the field default. Because the BatchUpdate setter raises only on a real
            // change, the first set to true does raise.
            _batchUpdate         = false;
        }

        /// <summary>
        /// Returns the listed wrappers to their own reset state and empties the legs, OSO children
        /// and OCO lists if they exist. Symbol, PositionInfo, MarketData and OSOParent are left as
        /// they are. OrderID and ClientID are not among the wrappers reset, so an order keeps its
        /// place under CompareTo.
        /// </summary>
        public void Reset()
        {
            _duration.Reset();
            _brokerId.Reset();
            _quantity.Reset();
            _quantityLeft.Reset();
            _orderType.Reset();
            _orderAction.Reset();
            _displayOrderAction.Reset();
            _buystate.Reset();
            _sellstate.Reset();
            _limitPrice.Reset();
            _stopPrice.Reset();
            _route.Reset();
            _generatingApp.Reset();
            _expirationdate.Reset();
            _durationdate.Reset();
            _discretionaryprice.Reset();
            _activationtime.Reset();
            _activationendtime.Reset();
            _trailingvalue.Reset();
            _quantitytype.Reset();
            _allornone.Reset();
            _now.Reset();
            _buyplussellminus.Reset();
            _discretionary.Reset();
            _nondisplay.Reset();
            _shortexempt.Reset();
            _subscriberonly.Reset();
            _trailingstoptype.Reset();
            _mmid.Reset();
            _pegvalue.Reset();
            _multilegordername.Reset();
            _condition.Reset();
            _shortallocid.Reset();
            _shortalloctag.Reset();
            _showonlyquantity.Reset();
            _putorcall.Reset();
            _basesymbol.Reset();
            _symbolbasecode.Reset();
            _limitpricebasecode.Reset();
            _strikeprice.Reset();
            _orderopenclose.Reset();
            _legno.Reset();

            // Testing the field rather than calling Legs avoids allocating an empty list on an
            // order that never had legs.
            if (_legs != null)
            {
                _legs.Clear();
            }

            // Clearing drops the child references only. Each child's OSOParent still points at
            // this order.
            if (_osoChildren != null)
            {
                _osoChildren.Clear();
            }

            // Only this order's list is emptied. The peers it held keep their own OCO lists, which
            // may still contain this order.
            if (_oco != null)
            {
                _oco.Clear();
            }

            _entertedTime.Reset();
            _filledQty.Reset();
            _filledPrice.Reset();
            _fundSource.Reset();
            _taxationMethod.Reset();
            _lotSelectionMethod.Reset();
            _originator.Reset();

            _triggeredBy.Reset();
            _groupName.Reset();

            _postMarketHoursOrder.Reset();
            _canSupportPostMarketForSTIB.Reset();
        }

        /// <summary>
        /// Each getter returns the same instance every time, so callers edit through it, for
        /// example order.Duration.Value = someText, and the hooked handler forwards that change.
        /// </summary>
        public PositionInfo PositionInfo { get { return _posinfo; } }
        /// <summary>
        /// Callers update the quote through this getter. The order reads it only when an Effective*
        /// property is evaluated.
        /// </summary>
        public MarketData   MarketData   { get { return _marketData; } }
        public Symbol       Symbol       { get { return _symbol; } }

        public SimpleClassProperty<string> Duration        { get { return _duration; } }
        public SimpleClassProperty<string> BrokerID        { get { return _brokerId; } }

        public SimpleValueProperty<int>   Quantity                 { get { return _quantity; } }
        public SimpleValueProperty<int>   QuantityLeft             { get { return _quantityLeft; } }
        public SimpleValueProperty<OrderType>   OrderType             { get { return _orderType; } }
        public SimpleValueProperty<OrderAction> OrderAction           { get { return _orderAction; } }
        public SimpleClassProperty<string>      DisplayOrderAction    { get { return _displayOrderAction; } }
        public SimpleValueProperty<OrderAction> BuyState              { get { return _buystate; } }
        public SimpleValueProperty<OrderAction> SellState             { get { return _sellstate; } }
        public SimpleClassProperty<Price> LimitPrice                  { get { return _limitPrice; } }
        public SimpleValueProperty<double>      ProtectionPrice       { get { return _protectionPrice; } }
        public SimpleClassProperty<Price> StopPrice                   { get { return _stopPrice; } }
        public SimpleClassProperty<string>      Route                 { get { return _route; } }
        public SimpleValueProperty<int>   GeneratingApp               { get { return _generatingApp; } }
        public SimpleClassProperty<Price> IfTouchPrice                { get { return _iftouchPrice; } }
        public SimpleValueProperty<double>      ExpirationDate        { get { return _expirationdate; } }
        public SimpleValueProperty<double>      DurationDate          { get { return _durationdate; } }
        public SimpleValueProperty<double>      DiscretionaryPrice    { get { return _discretionaryprice; } }
        public SimpleValueProperty<double>      ActivationTime        { get { return _activationtime; } }
        public SimpleValueProperty<double>      ActivationEndTime     { get { return _activationendtime; } }
        public SimpleValueProperty<int>         TrailingStopType      { get { return _trailingstoptype; } }
        public SimpleValueProperty<double>      TrailingValue         { get { return _trailingvalue; } }

        /// <summary>
        /// Recomputed on every read from the current setting and quote, with no caching and no
        /// change event when the quote moves. The wrapper is passed where a Price is expected,
        /// which relies on a conversion the wrapper type provides.
        /// </summary>
        public double                           EffectiveLimitPrice   { get { return CalculateEffectivePrice(_limitPrice); } }     
        public double                           EffectiveStopPrice    { get { return CalculateEffectivePrice(_stopPrice); } }
        public double                           EffectiveIfTouchPrice { get { return CalculateEffectivePrice(_iftouchPrice); } }

        public SimpleValueProperty<int>         QuantityType          { get { return _quantitytype; } }
        public SimpleValueProperty<int>         AllOrNone             { get { return _allornone; } }
        public SimpleValueProperty<int>         NOW                   { get { return _now; } }
        public SimpleValueProperty<int>         BuyPlusSellMinus      { get { return _buyplussellminus; } }
        public SimpleValueProperty<int>         Discretionary         { get { return _discretionary; } }
        public SimpleValueProperty<int>         NonDisplay            { get { return _nondisplay; } }
        public SimpleValueProperty<int>         ShortExempt           { get { return _shortexempt; } }
        public SimpleValueProperty<int>         SubscriberOnly        { get { return _subscriberonly; } }
        public SimpleClassProperty<string>      MMID                  { get { return _mmid; } }
        public SimpleClassProperty<string>      PegValue              { get { return _pegvalue; } }
        public SimpleClassProperty<string>      ShortAllocID          { get { return _shortallocid; } }
		public SimpleClassProperty<string>      ShortAllocTag         { get { return _shortalloctag; } }
        public SimpleClassProperty<string>      MultiLegOrderName     { get { return _multilegordername; } }
        public SimpleClassProperty<string>      Condition             { get { return _condition; } }
        public SimpleValueProperty<long>        ShowOnlyQuantity      { get { return _showonlyquantity; } }
        public SimpleClassProperty<string>      OrderID               { get { return _orderid; } }
        public SimpleClassProperty<string>      ClientID              { get { return _clientid; } }
        public SimpleValueProperty<int>         OrderStatus           { get { return _orderStatus; } }
        public SimpleClassProperty<string>      Account               { get { return _account; } }
        public SimpleClassProperty<string>      AdvancedOptions       { get { return _advancedOptions; } }
        public SimpleValueProperty<int>         PutOrCall             { get { return _putorcall; } }
        public SimpleClassProperty<string>      BaseSymbol            { get { return _basesymbol; } }
        public SimpleValueProperty<int>         SymbolBasecode        { get { return _symbolbasecode; } }
        public SimpleValueProperty<int>         LimitPriceBasecode    { get { return _limitpricebasecode; } }
        public SimpleValueProperty<double>      StrikePrice           { get { return _strikeprice; } }
        public SimpleValueProperty<int>         OrderOpenClose        { get { return _orderopenclose; } }
        public SimpleValueProperty<int>         LegNo                 { get { return _legno; } }
        public SimpleValueProperty<double>      EntertedTime          { get { return _entertedTime; } }
        public SimpleValueProperty<int>         FilledQty             { get { return _filledQty; } }
        public SimpleValueProperty<double>      FilledPrice           { get { return _filledPrice; } }
        public SimpleClassProperty<string>      FundSource            { get { return _fundSource; } }
        public SimpleClassProperty<string>      TaxationMethod        { get { return _taxationMethod; } }
        public SimpleClassProperty<string>      LotSelectionMethod    { get { return _lotSelectionMethod; } }
        public SimpleClassProperty<string>      Originator            { get { return _originator; } }
        public SimpleClassProperty<string>      TriggeredBy           { get { return _triggeredBy; } }
        public SimpleClassProperty<string>      GroupName             { get { return _groupName; } }

        /// <summary>
        /// The setter swaps the whole wrapper. The constructor hooked only the original one, so a
        /// swapped-in wrapper raises this order's PropertyChanged only if the caller hooks it.
        /// Reset acts on whichever wrapper is current.
        /// </summary>
        public SimpleValueProperty<int> PostMarketHoursOrder          { get { return _postMarketHoursOrder; } set { _postMarketHoursOrder = value; } }
        /// <summary>
        /// Get-only, unlike PostMarketHoursOrder, so this wrapper stays the hooked one built in the
        /// constructor.
        /// </summary>
        public SimpleValueProperty<short> CanSupportPostMarketForSTIB { get { return _canSupportPostMarketForSTIB; } }

        /// <summary>
        /// The first read creates an empty list and stores it, so even a read-only check such as
        /// OCO.Count allocates on an order that never had OCO peers.
        /// </summary>
        public LinkedList<Order>        OCO                           { get { return _oco ?? (_oco = new LinkedList<Order>()); } }
        /// <summary>
        /// Not cleared by Reset and not raised as a property change.
        /// </summary>
        public Order                    OSOParent                     { get { return _osoParent;  }         set { _osoParent = value; } }
        /// <summary>
        /// A BindingList raises ListChanged on adds and removes. The order does not subscribe to
        /// it, so the order's PropertyChanged is not raised for these edits.
        /// </summary>
        public BindingList<Order>       OSOChildren                   { get { return _osoChildren ?? (_osoChildren = new BindingList<Order>()); } }
        public BindingList<OrderLeg> Legs                             { get { return _legs ?? (_legs = new BindingList<OrderLeg>()); } }


        /// <summary>
        /// Raised directly through RaisePropertyChanged rather than through OnPropertyChanged, so
        /// the "Enable" filter does not apply to it.
        /// </summary>
        public bool BatchUpdate { 
            get { return _batchUpdate; } 
            set 
            {
                // Example: setting false then true raises once, and setting true again raises
                // nothing.
                if (value != _batchUpdate)
                {
                    _batchUpdate = value;
                    RaisePropertyChanged("BatchUpdate");
                }
            } 
        }

        /// <summary>
        /// Works out the price an order would carry right now from its price setting and the live
        /// quote in MarketData. Off returns the typed value; the auto types read Bid, Ask or Last;
        /// the delta types add an offset. Any price type without a case returns 0, as does a null
        /// price. A stop or if-touch price whose delta type refers to itself, or back to the price
        /// that refers to it (passed as referrer), adds only its offset.
        /// </summary>
        private double CalculateEffectivePrice(Price price, Price referrer = null)
        {
            if (price == null)
                return 0;

            double effectivePrice = 0;
            // The offset is PriceScale times MinMove times the typed value. MinMove is cast to int
            // first, which drops any fractional part. Example: PriceScale 0.01, MinMove 1 and
            // Value 3 give 0.03. It is computed for every type but used only by the tick-offset
            // cases.
            double delta          = ((double)MarketData.PriceScale * (int)MarketData.MinMove * price.Value);

            switch (price.PriceType)
            {
                // Reads Ask whatever the order's side. Compare Join and HitTake, which pick Bid or
                // Ask by side.
                case AutoPrice.Ask:
                    effectivePrice = (double)MarketData.Ask;
                    break;

                // The typed value is returned as is, and the offset computed above is ignored.
                case AutoPrice.Off:
                    effectivePrice = price.Value;
                    break;

                // Buy and Cover count as the buying side, and any other action takes the selling
                // branch. Example: with Bid 10.00 and Ask 10.10, a Buy gives 10.00 and a Sell
                // gives 10.10.
                case AutoPrice.Join:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Bid;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Ask;
                    }
                    break;

                // Moves inside the spread from the side's own quote. With Bid 10.00, Ask 10.10 and
                // an offset of 0.01, a Buy gives 10.01 and a Sell gives 10.09.
                case AutoPrice.Improve:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Bid + delta;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Ask - delta;
                    }

                    break;

                // Midpoint of the quote. Bid 10.00 and Ask 10.10 give 10.05, whatever the side.
                case AutoPrice.Split:
                    effectivePrice = ((double)MarketData.Ask + (double)MarketData.Bid) / 2;
                    break;

                // Starts from the opposite side's quote and moves back toward the order's own
                // side. With the same quote and offset, a Buy gives 10.09 and a Sell gives 10.01.
                case AutoPrice.Shave:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Ask - delta;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Bid + delta; ;
                    }

                    break;

                // Takes the opposite side's quote: Ask for Buy or Cover, Bid for every other
                // action.
                case AutoPrice.HitTake:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Ask;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Bid;
                    }

                    break;

                // Goes beyond the opposite side by the offset. With Bid 10.00, Ask 10.10 and an
                // offset of 0.01, a Buy gives 10.11 and a Sell gives 9.99.
                case AutoPrice.HitTakePlus:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Ask + delta;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Bid - delta;
                    }

                    break;

                // Bid and Last read the quote directly, whatever the side.
                case AutoPrice.Bid:
                    effectivePrice = (double)MarketData.Bid;
                    break;

                case AutoPrice.Last:
                    effectivePrice = (double)MarketData.Last;
                    break;

                // The three Delta* quote types add the offset whatever the side. With positive
                // PriceScale and MinMove, a negative typed value gives a price below the quote.
                case AutoPrice.DeltaBid:
                    effectivePrice = (double)MarketData.Bid + delta;
                    break;

                case AutoPrice.DeltaAsk:
                    effectivePrice = (double)MarketData.Ask + delta;
                    break;

                case AutoPrice.DeltaLast:
                    effectivePrice = (double)MarketData.Last + delta;
                    break;

                case AutoPrice.DeltaStop:
                    // DeltaStop is the tick offset added to the stop price. A fixed (Off) stop
                    // adds its typed value. An auto stop adds its own effective price, worked out
                    // again against the same market data. With no stop set, or a stop that would
                    // lead back here, only the offset is left.
                    effectivePrice = delta;

                    // The two ReferenceEquals checks stop the recursion. Example: the limit is
                    // DeltaStop and the stop is DeltaLIT. The stop is worked out with the limit as
                    // referrer, then the if-touch price with the stop as referrer. If the if-touch
                    // price is DeltaStop, its stop now equals the referrer, so it adds only its
                    // own offset.
                    if (_stopPrice.HasValue && !ReferenceEquals(_stopPrice.Value, price) && !ReferenceEquals(_stopPrice.Value, referrer))
                    {
                        if (_stopPrice.Value.PriceType == AutoPrice.Off)
                        {
                            effectivePrice += (double)_stopPrice.Value;
                        }
                        else
                        {
                            // This price is passed as the referrer, so the stop price cannot come
                            // straight back to this price through its own delta type.
                            effectivePrice += CalculateEffectivePrice(_stopPrice, price);
                        }
                    }
                    break;

                // Mirrors DeltaStop, using the if-touch price as the base instead of the stop
                // price.
                case AutoPrice.DeltaLIT:
                    effectivePrice = delta;

                    // Example: the limit is DeltaLIT and the if-touch price is Off at 9.50 with an
                    // offset of 0.02. The limit is then 9.52, with no recursion because an Off
                    // base adds its typed value directly.
                    if (_iftouchPrice.HasValue && !ReferenceEquals(_iftouchPrice.Value, price) && !ReferenceEquals(_iftouchPrice.Value, referrer))
                    {
                        if (_iftouchPrice.Value.PriceType == AutoPrice.Off)
                        {
                            effectivePrice += (double)_iftouchPrice.Value;
                        }
                        else
                        {
                            effectivePrice += CalculateEffectivePrice(_iftouchPrice, price);
                        }
                    }
                    break;

                // The D variants use the typed value as a price amount rather than a tick count.
                // Example: ImproveD with Bid 10.00 and Value 0.05 gives 10.05 for a Buy, while
                // Improve with Value 5, PriceScale 0.01 and MinMove 1 gives the same 10.05.
                case AutoPrice.ImproveD:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Bid + price.Value;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Ask - price.Value;
                    }

                    break;

                // Same as Shave except that the typed value is subtracted or added directly, with
                // no scaling by PriceScale and MinMove.
                case AutoPrice.ShaveD:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Ask - price.Value;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Bid + price.Value;
                    }

                    break;

                // Same as HitTakePlus except that the typed value is used directly as the distance
                // beyond the opposite quote.
                case AutoPrice.HitTakePlusD:
                    if (OrderAction == Managed.OrderAction.Buy ||
                        OrderAction == Managed.OrderAction.Cover)
                    {
                        effectivePrice = (double)MarketData.Ask + price.Value;
                    }
                    else
                    {
                        effectivePrice = (double)MarketData.Bid - price.Value;
                    }

                    break;

                // Same guards and recursion as DeltaStop, but the typed value is the offset in
                // price units. A stop that is Off at 20.00 with Value -0.25 gives 19.75.
                case AutoPrice.DeltaStopD:
                    effectivePrice = price.Value;

                    if (_stopPrice.HasValue && !ReferenceEquals(_stopPrice.Value, price) && !ReferenceEquals(_stopPrice.Value, referrer))
                    {
                        if (_stopPrice.Value.PriceType == AutoPrice.Off)
                        {
                            effectivePrice += (double)_stopPrice.Value;
                        }
                        else
                        {
                            effectivePrice += CalculateEffectivePrice(_stopPrice, price);
                        }
                    }
                    break;

                // The if-touch counterpart of DeltaStopD: the raw typed value plus the if-touch
                // price's own effective value.
                case AutoPrice.DeltaLITD:
                    effectivePrice = price.Value;

                    if (_iftouchPrice.HasValue && !ReferenceEquals(_iftouchPrice.Value, price) && !ReferenceEquals(_iftouchPrice.Value, referrer))
                    {
                        if (_iftouchPrice.Value.PriceType == AutoPrice.Off)
                        {
                            effectivePrice += (double)_iftouchPrice.Value;
                        }
                        else
                        {
                            effectivePrice += CalculateEffectivePrice(_iftouchPrice, price);
                        }
                    }
                    break;

            }

            // Every case has already set the value, so one return covers all types, including
            // types with no case, which keep the starting 0.
            return effectivePrice;
        }
    }
}
