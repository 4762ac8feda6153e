using System;


namespace QuadaRo.Domain.OX.Managed
{
    /// <summary>
    /// The numeric values are fixed; persisted auto-price settings depend on them, so add new
    /// members at the end.
    /// </summary>
    public enum AutoPrice
    {
        Off = 0,
        Join = 1,
        Improve = 2,
        Split = 3,
        Shave = 4,
        HitTake = 5,
        HitTakePlus = 6,
        Bid = 7,
        Ask = 8,
        Last = 9,
        DeltaBid = 10,
        DeltaAsk = 11,
        DeltaLast = 12,
        Delta = 13,
        DeltaStop = 14,
        DeltaLIT = 15,
        ImproveD = 16,
        ShaveD = 17,
        HitTakePlusD = 18,
        DeltaD = 19,
        DeltaStopD = 20,
        DeltaLITD = 21
    };

    /// <summary>
    /// A collection of user preferences and settings.
    /// </summary>
    public class Preferences :
        QuadaRo.Domain.OX.Managed.Model
    {

        /// <summary>
        /// Copy the settings from a Session Preferences object into our existing object.
        /// </summary>
        public void SetValue(Preferences pref)
        {
            this.Duration = pref.Duration;
            this.Quantity = pref.Quantity;
            this.Route = pref.Route;
            this.ListedStopTriggerCode = pref.ListedStopTriggerCode;
            this.NASDAQStopTriggerCode = pref.NASDAQStopTriggerCode;
            this.PriceAcc = pref.PriceAcc;
            this.PriceInc = pref.PriceInc;
            this.QuantityAcc = pref.QuantityAcc;
            this.QuantityInc = pref.QuantityInc;
            this.ShowCancelAllWarning = pref.ShowCancelAllWarning;
            this.QuantityType = pref.QuantityType;
            this.QuantityInDollar = pref.QuantityInDollar;
            this.QuantityInDollarInc = pref.QuantityInDollarInc;
            this.QuantityInDollarAcc = pref.QuantityInDollarAcc;
            this.QuantityRound = pref.QuantityRound;
            this.ShowConfirmation = pref.ShowConfirmation;
            this.PriceMinMovesWarning = pref.PriceMinMovesWarning;
            this.QuantityWarning = pref.QuantityWarning;
            this.PriceWarningPercent = pref.PriceWarningPercent;
            this.DollarWarningAmount = pref.DollarWarningAmount;
            this.ValidatePrice = pref.ValidatePrice;
            this.ValidateQuantity = pref.ValidateQuantity;
            this.ValidateCost = pref.ValidateCost;
            this.ActivationRulesCheck = pref.ActivationRulesCheck;
            this.AutomaticSwitch = pref.AutomaticSwitch;
            this.OutsideAutomaticSwitch = pref.OutsideAutomaticSwitch;
            // IsRegularSession is assigned before the market times are copied, so the copied flag
            // is in place first. If BatchUpdating is false, setting each time then calls
            // SetSession, which recomputes the flag from the clock. If BatchUpdating is true, the
            // copied flag is kept.
            this.IsRegularSession = pref.IsRegularSession;
            // PreMarketTime is set before PostMarketTime, so with BatchUpdating false the first
            // SetSession runs with the new pre-market time and the old post-market time.
            this.PreMarketTime = pref.PreMarketTime;
            this.PostMarketTime = pref.PostMarketTime;
            this.OrderType = pref.OrderType;
            this.OutsideOrderType = pref.OutsideOrderType;
            this.OutsideDuration = pref.OutsideDuration;
            this.OutsideRoute = pref.OutsideRoute;
            this.LotSelectionMethod = pref.LotSelectionMethod;
            this.ShortSaleIsEnabled = pref.ShortSaleIsEnabled;
        }

        /// <summary>
        /// Preferences Class name.  Used for logging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Preferences";
        }

        /// <summary>
        /// Current Order Type (e.g. "Limit" or "Market")
        /// </summary>
        public string OrderType
        {
            get { return _orderType; }
            set
            {
                if (_orderType == value)
                    return;
                _orderType = value;
                RaisePropertyChanged("OrderType");
            }
        }

        /// <summary>
        /// Default Duration value for Duration field (e.g. "DAY" or "DAY+") 
        /// </summary>
        public string Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                    base.RaisePropertyChanged("Duration");
                }
            }
        }

        /// <summary>
        /// Default Route value for Route field (e.g. "ISLD") 
        /// </summary>
        public string Route
        {
            get { return _route; }
            set
            {
                if (_route != value)
                {
                    _route = value;
                    base.RaisePropertyChanged("Route");
                }
            }
        }
        /// <summary>
        /// Current Order Type (e.g. "Limit" or "Market") for Outside Regular Trading Session
        /// </summary>
        public string OutsideOrderType
        {
            get { return _outsideorderType; }
            set
            {
                if (_outsideorderType == value)
                    return;
                _outsideorderType = value;
                RaisePropertyChanged("OutsideOrderType");
            }
        }

        /// <summary>
        /// Default Duration value for Duration field (e.g. "DAY" or "DAY+") for Outside Regular Trading Session
        /// </summary>
        public string OutsideDuration
        {
            get { return _outsideDuration; }
            set
            {
                if (_outsideDuration == value)
                    return;
                _outsideDuration = value;
                RaisePropertyChanged("OutsideDuration");
            }
        }

        /// <summary>
        /// Default Route value for Route field (e.g. "ISLD") for Outside Regular Trading Session
        /// </summary>
        public string OutsideRoute
        {
            get { return _outsideRoute; }
            set
            {
                if (_outsideRoute == value)
                    return;
                _outsideRoute = value;
                RaisePropertyChanged("OutsideRoute");
            }
        }
        /// <summary>
        /// Default stop trigger code for listed symbols (A = ask, B = bid, L = last)
        /// </summary>
        public string ListedStopTriggerCode
        {
            get { return _listedstopcode; }
            set
            {
                if (_listedstopcode != value)
                {
                    _listedstopcode = value;
                    base.RaisePropertyChanged("ListedStopTriggerCode");
                }
            }
        }

        /// <summary>
        /// Default stop trigger code for NASDAQ symbols (2 = best bid, 4 = last sale)
        /// </summary>
        public string NASDAQStopTriggerCode
        {
            get { return _nsdaqstopcode; }
            set
            {
                if (_nsdaqstopcode == value)
                    return;
                _nsdaqstopcode = value;
                RaisePropertyChanged("NASDAQStopTriggerCode");
            }
        }

        /// <summary>
        /// (ACC Buttons): Default price change by each Price ACC button press.
        /// </summary>
        public double PriceAcc
        {
            get { return _priceacc; }
            set
            {
                if (_priceacc == value)
                    return;
                _priceacc = value;
                RaisePropertyChanged("PriceAcc");
            }
        }

        /// <summary>
        /// (Step Buttons): Default price change by each Price Inc button press.
        /// </summary>
        public double PriceInc
        {
            get { return _priceinc; }
            set
            {
                if (_priceinc == value)
                    return;
                _priceinc = value;
                RaisePropertyChanged("PriceInc");
            }
        }

        public double DollarWarningAmount
        {
            get { return _dDollarWarningAmount; }
            set
            {
                if (_dDollarWarningAmount == value)
                    return;
                _dDollarWarningAmount = value;
                RaisePropertyChanged("DollarWarningAmount");
            }
        }

        /// <summary>
        /// Percent change of entered price (ticket price) vs. "comparator price."  If a security is entered
        /// that is different from this percentage, a warning dialog will pop up.
        /// </summary>
        public double PriceWarningPercent
        {
            get { return _dPriceWarningPercent; }
            set
            {
                if (_dPriceWarningPercent == value)
                    return;
                _dPriceWarningPercent = value;
                RaisePropertyChanged("PriceWarningPercent");
            }
        }

        /// <summary>
        /// (Quantity): Default quantity for ticket.
        /// </summary>
        public double Quantity
        {
            get { return _qty; }
            set
            {
                if (_qty != value)
                {
                    _qty = value;
                    base.RaisePropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// (ACC Buttons): Quantity change by each press of button.
        /// </summary>
        public double QuantityAcc
        {
            get { return _qtyAccl; }
            set
            {
                if (_qtyAccl != value)
                {
                    _qtyAccl = value;
                    base.RaisePropertyChanged("QuantityAcc");
                }
            }
        }

        /// <summary>
        /// (Step Buttons): Default Quantity change by each Quantity Inc button press.
        /// </summary>
        public double QuantityInc
        {
            get { return _qtyInc; }
            set
            {
                if (_qtyInc != value)
                {
                    _qtyInc = value;
                    base.RaisePropertyChanged("QuantityInc");
                }
            }
        }

        /// <summary>
        /// (Quantity type): Default Quantity type for ticket ($ or Qty).
        /// </summary>
        public int QuantityType
        {
            get { return _quantityType; }
            set
            {
                if (_quantityType == value)
                    return;
                _quantityType = value;
                RaisePropertyChanged("QuantityType");
            }
        }

        /// <summary>
        /// (Quantity in Dollar): Default Quantity in Dollar for ticket.
        /// </summary>
        public int QuantityInDollar
        {
            get { return _quantityInDollar; }
            set
            {
                if (_quantityInDollar == value)
                    return;
                _quantityInDollar = value;
                RaisePropertyChanged("QuantityInDollar");
            }
        }

        /// <summary>
        /// (Quantity in dollar Inc): Default change in dollar on each Inc button press.
        /// </summary>
        public int QuantityInDollarInc
        {
            get { return _quantityInDollarInc; }
            set
            {
                if (_quantityInDollarInc == value)
                    return;
                _quantityInDollarInc = value;
                RaisePropertyChanged("QuantityInDollarInc");
            }
        }

        /// <summary>
        /// (Quantity in dollars ACC): Default change in dollar on each ACC button press.
        /// </summary>
        public int QuantityInDollarAcc
        {
            get { return _quantityInDollarAcc; }
            set
            {
                if (_quantityInDollarAcc == value)
                    return;
                _quantityInDollarAcc = value;
                RaisePropertyChanged("QuantityInDollarAcc");
            }
        }

        /// <summary>
        /// (Rounded functionality): Default rounding value for quantity.
        /// </summary>
        public int QuantityRound
        {
            get { return _quantityRound; }
            set
            {
                if (_quantityRound == value)
                    return;
                _quantityRound = value;
                RaisePropertyChanged("QuantityRound");
            }
        }

        /// <summary>
        /// Round-lot warning.
        /// </summary>
        public int QuantityWarning
        {
            get { return _nQtyWarning; }
            set
            {
                if (_nQtyWarning == value)
                    return;
                _nQtyWarning = value;
                RaisePropertyChanged("QuantityWarning");
            }
        }

        /// <summary>
        /// Price Warning: Set integer value for a price's number of "moves" before the warning is given.
        /// </summary>
        public int PriceMinMovesWarning
        {
            get { return _nPriceMinMovesWarning; }
            set
            {
                if (_nPriceMinMovesWarning == value)
                    return;
                _nPriceMinMovesWarning = value;
                RaisePropertyChanged("PriceMinMovesWarning");
            }
        }

        /// <summary>
        /// Shorting Sale: enable or disable short sale.
        /// </summary>
        public bool ShortSaleIsEnabled
        {
            get { return _shortSaleIsEnabled; }
            set
            {
                if (_shortSaleIsEnabled == value)
                    return;
                _shortSaleIsEnabled = value;
                RaisePropertyChanged("ShortSaleIsEnabled");
            }
        }

        /// <summary>
        /// Show Cancel All Warning is a setting that controls when the user should be warned that they are going to 
        /// cancel more than one order.  If this is true, the user will see a warning.  If it is false, the warning is 
        /// supressed.
        /// </summary>
        public bool ShowCancelAllWarning
        {
            get { return _cancelAllConfirmation; }
            set
            {
                if (_cancelAllConfirmation == value)
                    return;
                _cancelAllConfirmation = value;
                RaisePropertyChanged("ShowCancelAllWarning");
            }
        }

        /// <summary>
        /// Show order confirmation window
        /// </summary>
        public bool ShowConfirmation
        {
            get { return _showConfirmation; }
            set
            {
                if (_showConfirmation == value)
                    return;
                _showConfirmation = value;
                RaisePropertyChanged("ShowConfirmation");
            }
        }

        /// <summary>
        /// Validation - validate the Price field for legal and reasonable prices.
        /// </summary>
        public bool ValidatePrice
        {
            get { return _bValidatePrice; }
            set
            {
                if (_bValidatePrice == value)
                    return;
                _bValidatePrice = value;
                RaisePropertyChanged("ValidatePrice");
            }
        }

        /// <summary>
        /// Validation - validate the Quantity field for legal and reasonable values.
        /// </summary>
        public bool ValidateQuantity
        {
            get { return _bValidateQty; }
            set
            {
                if (_bValidateQty == value)
                    return;
                _bValidateQty = value;
                RaisePropertyChanged("ValidateQuantity");
            }
        }

        /// <summary>
        /// Validation - validate the total estimated cost field for legal and reasonable values.
        /// </summary>
        public bool ValidateCost
        {
            get { return _bValidateCost; }
            set
            {
                if (_bValidateCost == value)
                    return;
                _bValidateCost = value;
                RaisePropertyChanged("ValidateCost");
            }
        }

        /// <summary>
        /// Perform activation rules check
        /// </summary>
        public bool ActivationRulesCheck
        {
            get { return _bActivationRulesCheck; }
            set
            {
                if (_bActivationRulesCheck == value)
                    return;
                _bActivationRulesCheck = value;
                RaisePropertyChanged("ActivationRulesCheck");
            }
        }

        /// <summary>
        /// Show default outside route and order type overrides when outside regular trading session hours
        /// </summary>
        public bool AutomaticSwitch
        {
            get { return _bAutomaticSwitch; }
            set
            {
                if (_bAutomaticSwitch == value)
                    return;
                _bAutomaticSwitch = value;
                RaisePropertyChanged("AutomaticSwitch");
            }
        }

        /// <summary>
        /// Show default outside route and order type overrides when outside regular trading session hours for
        /// OX-LITE Ticket
        /// </summary>
        public bool OutsideAutomaticSwitch
        {
            get { return _bAutomaticSwitchOutside; }
            set
            {
                if (_bAutomaticSwitchOutside == value)
                    return;
                _bAutomaticSwitchOutside = value;
                RaisePropertyChanged("OutsideAutomaticSwitch");
            }
        }
        /// <summary>
        /// Is Time between pre-market and post-market times
        /// </summary>
        public bool IsRegularSession
        {
            get { return _isRegularSession; }
            // The setter is private: outside this class the flag changes only through SetSession
            // or SetValue.
            private set
            {
                if (_isRegularSession == value)
                    return;
                _isRegularSession = value;
                RaisePropertyChanged("IsRegularSession");
            }
        }

        //Property controls
        public bool BatchUpdating
        {
            get;
            set;
        }

        /// <summary>
        /// PreMarket Time
        /// </summary>
        public DateTime PreMarketTime
        {
            get { return _preMarket; }
            set
            {
                if (_preMarket == value)
                    return;
                _preMarket = value;
                // This returns before SetSession, so during a batch update IsRegularSession can go
                // out of date until a time is set again with batching off.
                if (BatchUpdating) return;
                SetSession();
                RaisePropertyChanged("PreMarketTime");
            }
        }

        /// <summary>
        /// Post Market Time
        /// </summary>
        public DateTime PostMarketTime
        {
            get { return _postMarket; }
            set
            {
                if (_postMarket == value)
                    return;
                _postMarket = value;
                if (BatchUpdating) return;
                SetSession();
                RaisePropertyChanged("PostMarketTime");
            }
        }

        /// <summary>
        /// New property for lot selections
        /// </summary>
        public string LotSelectionMethod
        {
            get { return _lotSelectionMethod; }
            set
            {
                if (_lotSelectionMethod != value)
                {
                    _lotSelectionMethod = value;
                    RaisePropertyChanged("LotSelectionMethod");
                }
            }
        }

        /// <summary>
        /// Only the time of day in each DateTime is used; the dates are ignored.
        /// </summary>
        private void SetSession()
        {
            // Uses local clock time. The flag is only recomputed when a market time changes, so it
            // does not follow the clock as time passes.
            TimeSpan currentTime = DateTime.Now.TimeOfDay;
            TimeSpan preMarketTime = _preMarket.TimeOfDay;
            TimeSpan postMarketTime = _postMarket.TimeOfDay;

            // Both ends are exclusive. For example, with 09:30 and 16:00, a time of exactly 09:30
            // counts as outside the session. If the post-market time is at or before the
            // pre-market time, no time of day qualifies and the flag is always false.
            if (preMarketTime < currentTime && postMarketTime > currentTime)
                IsRegularSession = true;
            else
                IsRegularSession = false;
        }

        public Preferences()
        {
        }

        //Private Fields.
        private string _duration;
        private string _outsideDuration;
        private string _outsideRoute;
        private string _orderType;
        private string _outsideorderType;
        private double _qty;
        private string _route;
        private string _listedstopcode;
        private string _nsdaqstopcode;
        private double _priceinc;
        private double _priceacc;
        private double _qtyInc;
        private double _qtyAccl;
        private int _quantityInDollar;
        private int _quantityInDollarInc;
        private int _quantityInDollarAcc;
        private int _quantityRound;
        private int _quantityType;
        private int _nQtyWarning;
        private int _nPriceMinMovesWarning;
        private double _dDollarWarningAmount;
        private double _dPriceWarningPercent;
        private bool _bValidatePrice;
        private bool _bValidateQty;
        private bool _bValidateCost;
        private bool _bActivationRulesCheck;
        private bool _bAutomaticSwitch;
        private bool _bAutomaticSwitchOutside;
        //Timing based settings.
        private bool _isRegularSession;
        private DateTime _preMarket;
        private DateTime _postMarket;
        private string _lotSelectionMethod;
        /// <summary>
        /// These three flags default to true; every other setting starts at the default for its
        /// type.
        /// </summary>
        private bool _cancelAllConfirmation = true;
        private bool _showConfirmation = true;
        private bool _shortSaleIsEnabled = true;
    } // Class Preferences
}
