/*
 * Defines a trading session indicator enum and the Symbol model, which holds a symbol's name, lot
 * limits, multipliers, price increment and session flag as observable property objects. The
 * constructor creates all twelve objects, gives several of them starting values, and then
 * subscribes each to one handler. That handler relays changes as notifications of the symbol.
 * Reset clears each object in place, so the subscriptions stay attached.
 */
using System.ComponentModel;

namespace QuadaRo.Domain.OX.Managed
{
    /// <summary>
    /// The TradingSessionIndicator property further down is typed as short, so callers cast to
    /// compare it with these values.
    /// </summary>
    public enum TradingSessionIndicator
    {
        NoTrade = 0,
        Regular = 1,
        PostMarket = 2
    };

    /// <summary>
    /// Symbol model for DomainModel layer.
    /// </summary>
    public class Symbol :
        QuadaRo.Domain.OX.Managed.Model
    {
        /// <summary>
        /// Each getter returns the readonly object created in the constructor, so the result is
        /// never null and is the same object on every call.
        /// </summary>
        public SimpleClassProperty<string> SymbolName
        {
            get
            {
                return _symbolName;
            }
        }
        
        public SimpleValueProperty<bool> IsLotsEnabled
        {
            get
            {
                return _lotsEnabled;
            }
        }

        public SimpleValueProperty<double> MaxLot
        {
            get
            {
                return _maxLot;
            }
        }

        public SimpleValueProperty<double> MinLot
        {
            get
            {
                return _minLot;
            }
        }

        public SimpleValueProperty<double> Increment
        {
            get
            {
                return _increment;
            }
        }
        /// <summary>
        /// Indicates what the multiplier should be for this symbol.
        /// </summary>
        /// <remarks>
        /// The term "lot size" is really a misnomer.  This property does not represent any traditional
        /// notion of lot size but simply a multiplier that is used in calculating position values.
        /// In addition to being a dollar multiplier, it also flags security symbols
        /// as either stocks or bonds.  
        /// </remarks>
        public SimpleValueProperty<long> LotSize
        {
            get
            {
                return _symbollotsize;
            }
        }

        public SimpleClassProperty<string> SymbolDesc
        {
            get
            {
                return _symbolDesc;
            }
        }

        /// <summary>
        /// Winning and losing factors both start at 1.0 in the constructor.
        /// </summary>
        public SimpleValueProperty<double> SymbolWinningFactor
        {
            get
            {
                return _symbolWinningFactor;
            }
        }

        public SimpleValueProperty<double> SymbolLoosingFactor
        {
            get
            {
                return _symbolLoosingFactor;
            }
        }

        public SimpleValueProperty<double> MinimumPriceIncrement
        {
            get
            {
                return _minimumPriceIncrement;
            }
        }

        public SimpleValueProperty<short> CustomSymbolAttribute
        {
            get
            {
                return _customSymbolAttribute;
            }
        }

        /// <summary>
        /// This is a short rather than the enum of the same name. An unset value is 0, which
        /// matches NoTrade.
        /// </summary>
        public SimpleValueProperty<short> TradingSessionIndicator
        {
            get
            {
                return _tradingSessionIndicator;
            }
        }

        /// <summary>
        /// Returns a fixed label rather than the symbol name.
        /// </summary>
        public override string ToString()
        {
            return "Symbol";
        }


        /// <summary>
        /// Used internally by PropertyChanged Event, this delegate Propagates changes up the hierarchy to 
        /// the HostModel itself.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Matches names exactly and with case. Only these two names are filtered, so any other
            // notification from a child, not just value changes, reaches listeners on the symbol.
            if (args.PropertyName == "Enable" || args.PropertyName == "HasValue")
                return;
            RaisePropertyChanged(sender.ToString());
        }

        /// <summary>
        /// Default Constructor for Symbol class.
        /// </summary>
        public Symbol()
        {
            // Each starting value is set before the handler is attached, so building a Symbol
            // raises no relayed notifications.
            _symbolName = new SimpleClassProperty<string>("SymbolName");
            _symbolName.PropertyChanged += OnPropertyChanged;

            _lotsEnabled = new SimpleValueProperty<bool>("IsLotsEnabled");
            _lotsEnabled.PropertyChanged += OnPropertyChanged;

            _maxLot = new SimpleValueProperty<double>("MaxLot");
            _maxLot.PropertyChanged += OnPropertyChanged;

            _minLot = new SimpleValueProperty<double>("MinLot");
            // MinLot, Increment and MinimumPriceIncrement start at 1 rather than 0.
            _minLot.Value = 1;
            _minLot.PropertyChanged += OnPropertyChanged;

            _increment = new SimpleValueProperty<double>("Increment");
            _increment.Value = 1;
            _increment.PropertyChanged += OnPropertyChanged;

            // LotSize starts at 1L, so a symbol that is never given one is treated with a
            // multiplier of 1.
            _symbollotsize = new SimpleValueProperty<long>("LotSize");
            _symbollotsize.Value = 1L;
            _symbollotsize.PropertyChanged += OnPropertyChanged;

            _symbolDesc = new SimpleClassProperty<string>("SymbolDesc");
            _symbolDesc.PropertyChanged += OnPropertyChanged;

            _symbolWinningFactor = new SimpleValueProperty<double>("SymbolWinningFactor");
            _symbolWinningFactor.Value = 1.0;
            _symbolWinningFactor.PropertyChanged += OnPropertyChanged;

            _symbolLoosingFactor = new SimpleValueProperty<double>("SymbolLoosingFactor");
            _symbolLoosingFactor.Value = 1.0;
            _symbolLoosingFactor.PropertyChanged += OnPropertyChanged;

            _minimumPriceIncrement = new SimpleValueProperty<double>("MinimumPriceIncrement");
            _minimumPriceIncrement.Value = 1;
            _minimumPriceIncrement.PropertyChanged += OnPropertyChanged;

            // CustomSymbolAttribute and TradingSessionIndicator get no starting value and keep
            // short's default of 0.
            _customSymbolAttribute = new SimpleValueProperty<short>("CustomSymbolAttribute");
            _customSymbolAttribute.PropertyChanged += OnPropertyChanged;

            _tradingSessionIndicator = new SimpleValueProperty<short>("TradingSessionIndicator");
            _tradingSessionIndicator.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Calls Reset on the existing objects and creates none. Whether that restores the
        /// constructor's starting values of 1 depends on the property types' Reset. Any
        /// notifications it raises pass through OnPropertyChanged.
        /// </summary>
        public void Reset()
        {
            _symbolName.Reset();
            _lotsEnabled.Reset();
            _maxLot.Reset();
            _minLot.Reset();
            _increment.Reset();
            _symbollotsize.Reset();
            _symbolDesc.Reset();
            _symbolWinningFactor.Reset();
            _symbolLoosingFactor.Reset();
            _minimumPriceIncrement.Reset();
            _customSymbolAttribute.Reset();
            _tradingSessionIndicator.Reset();
        }

        //Private Fields
        private readonly SimpleClassProperty<string> _symbolName;
        /// <summary>
        /// All twelve fields are readonly, so the constructor's one-time subscriptions last for the
        /// symbol's lifetime.
        /// </summary>
        private readonly SimpleValueProperty<bool> _lotsEnabled;
        private readonly SimpleValueProperty<double> _maxLot;
        private readonly SimpleValueProperty<double> _minLot;
        private readonly SimpleValueProperty<double> _increment;
        private readonly SimpleValueProperty<long> _symbollotsize;
        private readonly SimpleClassProperty<string> _symbolDesc;
        private readonly SimpleValueProperty<double> _symbolWinningFactor;
        private readonly SimpleValueProperty<double> _symbolLoosingFactor;
        private readonly SimpleValueProperty<double> _minimumPriceIncrement;
        private readonly SimpleValueProperty<short> _customSymbolAttribute;
        private readonly SimpleValueProperty<short> _tradingSessionIndicator;
  
    } // Class Symbol
} // Namespace QuadaRo.Domain.OX.Managed
