/*
 * Bindable data models for symbols, accounts, logins and level-1 market data, with the property
 * wrappers they are built from. Model raises INotifyPropertyChanged events, but first checks that
 * the raised name is a public property of the instance. The wrappers SimpleClassProperty,
 * SimpleValueProperty, SimpleValuePropertyEx and Price hold a possibly empty value and raise
 * "Value", "HasValue" and related names when it changes. The owner classes create their wrappers
 * lazily and subscribe to them. They re-raise only a wrapper's "Value" changes, under the
 * wrapper's ToString name. MarketData also derives Change from Last and Previous, and the two
 * collection wrappers add a batch mode that holds back HasValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace QuadaRo.Domain.OX.Managed
{
    /// <summary>
    /// Defines a symbol metadata
    /// </summary>
    public class SymbolInfo : Model, IComparable
    {
        /// <summary>
        /// Each wrapper stays null until its getter first runs. The getter then builds it and hooks
        /// OnPropertyChanged, so a SymbolInfo that has never been read holds no wrappers.
        /// </summary>
        private SimpleClassProperty<string> _symbol;
        private SimpleClassProperty<string> _description;
        private SimpleClassProperty<string> _exchange;
        #region helper methods
        /// <summary>
        /// Only "Value" events from a child wrapper pass, matched case-insensitively. They are
        /// re-raised under the wrapper's ToString result, which is the name given to it in the
        /// getter, e.g. "Symbol". That name must be a public property of this class, or Model's
        /// name check throws. HasValue and Enable changes of the wrappers stop here.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "Value", true) != 0)
                return;
            RaisePropertyChanged(sender.ToString());
        }
        #endregion
        /// <summary>
        /// Get property containing the Symbol
        /// </summary>
        public SimpleClassProperty<string> Symbol
        {
            get
            {
                if (_symbol == null)
                {
                    // The constructor argument becomes the event name raised by OnPropertyChanged,
                    // so it has to stay identical to this property's name.
                    _symbol = new SimpleClassProperty<string>("Symbol");
                    // The handler is attached only here, when the wrapper is made, so each wrapper
                    // gets one forwarding subscription from this object.
                    _symbol.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _symbol;
            }
        }

        /// <summary>
        /// Get property containing the Description
        /// </summary>
        public SimpleClassProperty<string> Description
        {
            get
            {
                if (_description == null)
                {
                    _description = new SimpleClassProperty<string>("Description");
                    _description.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _description;
            }
        }

        /// <summary>
        /// Get property containing the trading Exchange
        /// </summary>
        public SimpleClassProperty<string> Exchange
        {
            get
            {
                if (_exchange == null)
                {
                    _exchange = new SimpleClassProperty<string>("Exchange");
                    _exchange.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _exchange;
            }
        }
        #region IComparable Members

        /// <summary>
        /// Compare
        /// </summary>
        public int CompareTo(object obj)
        {
            // Orders by symbol text with culture-sensitive string.Compare, e.g. "ES" against "NQ"
            // gives a negative result. The other side is read through the implicit conversion,
            // which yields null for an empty wrapper, and string.Compare ranks null before any
            // string.
            SymbolInfo si = obj as SymbolInfo;
            if (si != null)
                return string.Compare(Symbol.Value, (string)si.Symbol);
            
            // Any argument that is not a SymbolInfo, null included, sorts this instance first.
            return -1;
        }
        #endregion

        #region ResetAll
        /// <summary>
        /// Reset all members(properties) of the class
        /// </summary>
        public void ResetAll()
        {
            // Each Reset empties its wrapper and raises only HasValue, which OnPropertyChanged
            // filters out, so SymbolInfo listeners receive nothing. Calling the getters also
            // builds any wrapper not yet created.
            Symbol.Reset();
            Description.Reset();
            Exchange.Reset();
        }
        #endregion
    }

    /// <summary>
    /// Defines an account metadata
    /// </summary>
    public class AccountInfo : Model, IComparable
    {
        /// <summary>
        /// Built lazily by the getters below, which hook OnPropertyChanged the same way SymbolInfo
        /// does.
        /// </summary>
        private SimpleClassProperty<string> _accountId;
        private SimpleClassProperty<string> _alias;
        private SimpleValueProperty<Boolean> _showAlias;
        #region helper methods
        /// <summary>
        /// Same forwarding rule as in SymbolInfo: a wrapper's "Value" change becomes an AccountInfo
        /// event named after the wrapper.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "Value", true) != 0)
                return;
            RaisePropertyChanged(sender.ToString());
        }
        #endregion
        /// <summary>
        /// Get property containing the account id
        /// </summary>
        public SimpleClassProperty<string> Account
        {
            get
            {
                if (_accountId == null)
                {
                    _accountId = new SimpleClassProperty<string>("Account");
                    _accountId.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _accountId;
            }
        }

        /// <summary>
        /// Get property containing the account alias
        /// </summary>
        public SimpleClassProperty<string> Alias
        {
            get
            {
                if (_alias == null)
                {
                    _alias = new SimpleClassProperty<string>("Alias");
                    _alias.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _alias;
            }
        }

        /// <summary>
        /// Get property that indicates if alias is to be shown
        /// True if alias is available
        /// </summary>
        public SimpleValueProperty<Boolean> CanShowAlias
        {
            get
            {
                if (_showAlias == null)
                {
                    // The name "CanShowAlias" matches the public property, not the field, which is
                    // what Model's name check requires.
                    _showAlias = new SimpleValueProperty<Boolean>("CanShowAlias");
                    _showAlias.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _showAlias;
            }
        }
        #region IComparable Members

        /// <summary>
        /// Compare
        /// </summary>
        public int CompareTo(object obj)
        {
            // Orders by account id text. An empty wrapper converts to null and sorts first, and a
            // non-AccountInfo argument gives -1.
            AccountInfo ai = obj as AccountInfo;
            if (ai != null)
                return string.Compare(Account.Value, (string)ai.Account);

            return -1;
        }
        #endregion

        #region ResetAll
        /// <summary>
        /// Reset all members(properties) of the class
        /// </summary>
        public void ResetAll()
        {
            //call each object's Reset() method to reset
            Account.Reset();
            // These Resets raise only HasValue, so AccountInfo forwards none of them.
            Alias.Reset();
            CanShowAlias.Reset();
        }
        #endregion
    }

    /// <summary>
    /// Defines login information containing account and session information.
    /// </summary>
    public class LogOnInfo : Model, IComparable
    {
        /// <summary>
        /// Wrappers created on first access. Each is hooked so its Value changes surface as
        /// LogOnInfo events.
        /// </summary>
        private SimpleClassProperty<string> _customerId;
        private SimpleValueProperty<int> _connectionStatus;
        private SimpleValueProperty<bool> _isSim;
        #region helper methods
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same filter as the other models, written with an ordinal case-insensitive
            // comparison.
            if (string.Compare(e.PropertyName, "Value", StringComparison.OrdinalIgnoreCase) != 0)
                return;
            RaisePropertyChanged(sender.ToString());
        }
        #endregion
        /// <summary>
        /// Defines the CustomerId (user login name for a customer)
        /// </summary>
        public SimpleClassProperty<string> CustomerId
        {
            get
            {
                if (_customerId == null)
                {
                    _customerId = new SimpleClassProperty<string>("CustomerId");
                    _customerId.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _customerId;
            }
        }

        /// <summary>
        /// Defines the ConnectionStatus
        /// 0 -> Disconnected
        /// 1 -> Connected
        /// </summary>
        public SimpleValueProperty<int> ConnectionStatus
        {
            get
            {
                if (_connectionStatus == null)
                {
                    // The wrapper stores a plain int. An empty status reads as 0 through Value or
                    // the implicit conversion, and only HasValue tells it apart from a real 0.
                    _connectionStatus = new SimpleValueProperty<int>("ConnectionStatus");
                    _connectionStatus.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _connectionStatus;
            }
        }

        /// <summary>
        /// Defines if a sim login is used.
        /// Sim login is a login into the simulated trading
        /// platform set up for testing.
        /// </summary>
        public SimpleValueProperty<Boolean> IsSim
        {
            get
            {
                if (_isSim == null)
                {
                    _isSim = new SimpleValueProperty<Boolean>("IsSim");
                    _isSim.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _isSim;
            }
        }

        #region IComparable Members

        /// <summary>
        /// Compare
        /// </summary>
        public int CompareTo(object obj)
        {
            LogOnInfo li = obj as LogOnInfo;
            if (li != null)
            {
                // Works as an equality test rather than an ordering: 0 when the CustomerId text
                // matches and the IsSim wrappers are equal, otherwise 1, never negative. The IsSim
                // check uses SimpleValueProperty's != operator, which compares both the value and
                // the Enable flag. ConnectionStatus plays no part, so two logins differing only in
                // status compare as 0.
                return ((string.Compare(CustomerId.Value, (string)li.CustomerId) != 0) || (li.IsSim != this.IsSim)) ? 1 : 0;
            }
            // Anything that is not a LogOnInfo, null included, counts as different.
            return 1;
        }
        #endregion

        /// <summary>
        /// assign all properties from another LogonInfo object
        /// </summary>
        /// <param name="src"></param>
        public void MemberwiseAssign(LogOnInfo src)
        {
            // Each assignment goes through a wrapper setter, so the target raises CustomerId,
            // IsSim or ConnectionStatus only when that value actually changes. Enable flags are
            // not copied.
            this.CustomerId.Value = src.CustomerId.Value;
            // The casts use the implicit conversions, so an empty source IsSim or ConnectionStatus
            // arrives as false or 0, and the target then reports HasValue true.
            this.IsSim.Value = (bool)src.IsSim;
            this.ConnectionStatus.Value = (int)src.ConnectionStatus;
        }
    }


    /// <summary>
    /// Defines the Level1 market data for a symbol
    /// </summary>
    public class MarketData : Model
    {
        /// <summary>
        /// All wrappers are built on first access. ExpirationDate, Volume, MinMove, BidSize,
        /// AskSize, BidDirection, AskDirection, BaseSymbol, SymbolRoot and OptionType get no
        /// handler in their getters, so changes to them raise nothing on MarketData. Every other
        /// wrapper forwards its Value changes.
        /// </summary>
        private SimpleValuePropertyEx<double> _ask;
        private SimpleValuePropertyEx<double> _bid;
        private SimpleValuePropertyEx<double> _last;
        private SimpleValuePropertyEx<double> _priceScale;
        private SimpleValuePropertyEx<double> _high;
        private SimpleValuePropertyEx<double> _low;
        private SimpleValuePropertyEx<double> _change;
        private SimpleValueProperty<double> _expirationDate;
        private SimpleValueProperty<int> _category;
        private SimpleValueProperty<int> _volume;
        private SimpleValueProperty<int> _minMove;
        private SimpleValueProperty<int> _exchange;
        private SimpleValueProperty<int> _bidSize;
        private SimpleValueProperty<int> _askSize;
        private SimpleValueProperty<int> _bidDirection;
        private SimpleValueProperty<int> _askDirection;
        private SimpleClassProperty<string> _baseSymbol;
        private SimpleClassProperty<string> _symbolRoot;
        private SimpleValueProperty<int> _optionType;
        private SimpleValueProperty<Int16> _basecode;
        private SimpleValuePropertyEx<double> _strikePrice;
        private SimpleValuePropertyEx<double> _previous;
        private SimpleValuePropertyEx<double> _pointValue;
        private SimpleValueProperty<double> _netChangePct;
        #region helper methods
        /// <summary>
        /// Besides forwarding, this handler keeps Change equal to Last minus Previous whenever
        /// either of those two wrappers changes value.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "Value", true) != 0)
                return;
            // The sender's ToString is the wrapper name set in its getter, so the cases match the
            // names "Last" and "Previous".
            switch (sender.ToString())
            {
                case "Last":
                    // Change is recomputed only if the Previous wrapper already exists. An
                    // existing but empty wrapper reads as 0 through the double conversion, so Last
                    // 101.5 over an empty Previous gives Change 101.5, and over Previous 100 gives
                    // 1.5.
                    if (_previous != null)
                    {
                        // Setting Change re-enters this handler with sender "Change", which
                        // matches no case and is raised as "Change" before this call raises
                        // "Last".
                        this.Change.Value = (double)_last - (double)_previous;
                    }

                    break;
                case "Previous":
                    {
                        // Mirror of the Last case: if Last holds 101.5, setting Previous to 100
                        // makes Change 1.5. If the Last wrapper was never created, Change is left
                        // as it is.
                        if (_last != null)
                        {
                            this.Change.Value = (double)_last - (double)_previous;
                        }
                    }

                    break;
            }
            // Every forwarded change, the derived Change included, is announced under the
            // wrapper's own name.
            RaisePropertyChanged(sender.ToString());
        }
        #endregion

        /// <summary>
        /// Get the property accumulating previous price
        /// </summary>
        public SimpleValuePropertyEx<double> Previous
        {
            get
            {
                if (_previous == null)
                {
                    // Once Previous exists and is hooked, later Last updates start recomputing
                    // Change.
                    _previous = new SimpleValuePropertyEx<double>("Previous");
                    _previous.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _previous;
            }
        }

        /// <summary>
        /// Get the property accumulating countinous ask price
        /// </summary>
        public SimpleValuePropertyEx<double> Ask
        {
            get
            {
                if (_ask == null)
                {
                    // Ask carries a separate StringValue, but only "Value" events pass the
                    // handler, so StringValue edits are not forwarded.
                    _ask = new SimpleValuePropertyEx<double>("Ask");
                    _ask.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _ask;
            }
        }

        /// <summary>
        /// Get the property accumulating countinous bid price
        /// </summary>
        public SimpleValuePropertyEx<double> Bid
        {
            get
            {
                if (_bid == null)
                {
                    _bid = new SimpleValuePropertyEx<double>("Bid");
                    _bid.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _bid;
            }
        }

        /// <summary>
        /// Get the property accumulating point value
        /// </summary>
        public SimpleValuePropertyEx<double> PointValue
        {
            get
            {
                if (_pointValue == null)
                {
                    _pointValue = new SimpleValuePropertyEx<double>("PointValue");
                    _pointValue.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _pointValue;
            }
        }

        /// <summary>
        /// Get the property accumulating countinous last price
        /// </summary>
        public SimpleValuePropertyEx<double> Last
        {
            get
            {
                if (_last == null)
                {
                    // Last and Previous are the only inputs that drive the Change calculation.
                    _last = new SimpleValuePropertyEx<double>("Last");
                    _last.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _last;
            }
        }

        /// <summary>
        /// Get the property accumulating net change percentage
        /// </summary>
        public SimpleValueProperty<double> NetChangePct
        {
            get
            {
                if (_netChangePct == null)
                {
                    _netChangePct = new SimpleValueProperty<double>("NetChangePct");
                    _netChangePct.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _netChangePct;
            }
        }

        /// <summary>
        /// Get the property accumulating price scale
        /// </summary>
        public SimpleValuePropertyEx<double> PriceScale
        {
            get
            {
                if (_priceScale == null)
                {
                    _priceScale = new SimpleValuePropertyEx<double>("PriceScale");
                    _priceScale.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _priceScale;
            }
        }

        /// <summary>
        /// Get the property accumulating basecode
        /// </summary>
        public SimpleValueProperty<Int16> Basecode
        {
            get
            {
                if (_basecode == null)
                {
                    _basecode = new SimpleValueProperty<Int16>("Basecode");
                    _basecode.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _basecode;
            }
        }

        /// <summary>
        /// Get the property accumulating highest price
        /// </summary>
        public SimpleValuePropertyEx<double> High
        {
            get
            {
                if (_high == null)
                {
                    _high = new SimpleValuePropertyEx<double>("High");
                    _high.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _high;
            }
        }

        /// <summary>
        /// Get the property accumulating lowest price
        /// </summary>
        public SimpleValuePropertyEx<double> Low
        {
            get
            {
                if (_low == null)
                {
                    _low = new SimpleValuePropertyEx<double>("Low");
                    _low.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _low;
            }
        }

        /// <summary>
        /// Get the property accumulating net change
        /// </summary>
        public SimpleValuePropertyEx<double> Change
        {
            get
            {
                if (_change == null)
                {
                    // Change is hooked like the other forwarded wrappers, so the derived
                    // difference reaches MarketData listeners as "Change".
                    _change = new SimpleValuePropertyEx<double>("Change");
                    _change.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _change;
            }
        }

        /// <summary>
        /// Get the property accumulating Expiration year and month
        /// </summary>
        public SimpleValueProperty<double> ExpirationDate
        {
            get
            {
                if (_expirationDate == null)
                {
                    // Built without a handler, so changes to the expiration value are visible only
                    // to code subscribed to the wrapper itself.
                    _expirationDate = new SimpleValueProperty<double>("ExpirationDate");
                }
                return _expirationDate;
            }
        }

        /// <summary>
        /// Get the property accumulating Category of the symbols
        /// (Future, Equity, FutureOption, EquityOption)
        /// </summary>
        public SimpleValueProperty<int> Category
        {
            get
            {
                if (_category == null)
                {
                    _category = new SimpleValueProperty<int>("Category");
                    _category.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _category;
            }
        }

        /// <summary>
        /// Get the property accumulating Volume
        /// </summary>
        public SimpleValueProperty<int> Volume
        {
            get
            {
                if (_volume == null)
                {
                    _volume = new SimpleValueProperty<int>("Volume");
                }
                return _volume;
            }
        }

        /// <summary>
        /// Get the property accumulating MinMove of the symbol
        /// </summary>
        public SimpleValueProperty<int> MinMove
        {
            get
            {
                if (_minMove == null)
                {
                    _minMove = new SimpleValueProperty<int>("MinMove");
                }
                return _minMove;
            }
        }

        /// <summary>
        /// Get the property accumulating Exchange
        /// </summary>
        public SimpleValueProperty<int> Exchange
        {
            get
            {
                if (_exchange == null)
                {
                    _exchange = new SimpleValueProperty<int>("Exchange");
                    _exchange.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _exchange;
            }
        }

        /// <summary>
        /// Get the property that accumulates bid size
        /// </summary>
        public SimpleValueProperty<int> BidSize
        {
            get
            {
                if (_bidSize == null)
                {
                    _bidSize = new SimpleValueProperty<int>("BidSize");
                }
                return _bidSize;
            }
        }

        /// <summary>
        /// Get the property that accumulates ask size
        /// </summary>
        public SimpleValueProperty<int> AskSize
        {
            get
            {
                if (_askSize == null)
                {
                    _askSize = new SimpleValueProperty<int>("AskSize");
                }
                return _askSize;
            }
        }

        /// <summary>
        /// Get the property that accumulates the change strength of the bid
        /// </summary>
        public SimpleValueProperty<int> BidDirection
        {
            get
            {
                if (_bidDirection == null)
                {
                    _bidDirection = new SimpleValueProperty<int>("BidDirection");
                }
                return _bidDirection;
            }
        }

        /// <summary>
        /// Get the property that accumulates the change strength of the ask
        /// </summary>
        public SimpleValueProperty<int> AskDirection
        {
            get
            {
                if (_askDirection == null)
                {
                    _askDirection = new SimpleValueProperty<int>("AskDirection");
                }
                return _askDirection;
            }
        }

        /// <summary>
        /// Get the property that accumulates the BaseSymbol
        /// </summary>
        public SimpleClassProperty<string> BaseSymbol
        {
            get
            {
                if (_baseSymbol == null)
                {
                    _baseSymbol = new SimpleClassProperty<string>("BaseSymbol");
                }
                return _baseSymbol;
            }
        }

        /// <summary>
        /// Get the property that accumulates the
        /// SymbolRoot
        /// </summary>
        public SimpleClassProperty<string> SymbolRoot
        {
            get
            {
                if (_symbolRoot == null)
                {
                    _symbolRoot = new SimpleClassProperty<string>("SymbolRoot");
                }
                return _symbolRoot;
            }
        }

        /// <summary>
        /// Get the property that accumulates the
        /// OptionType (Call or Put)
        /// </summary>
        public SimpleValueProperty<int> OptionType
        {
            get
            {
                if (_optionType == null)
                {
                    _optionType = new SimpleValueProperty<int>("OptionType");
                }
                return _optionType;
            }
        }

        /// <summary>
        /// Get the property that accumulates the
        /// StrikePrice
        /// </summary>
        public SimpleValuePropertyEx<double> StrikePrice
        {
            get
            {
                if (_strikePrice == null)
                {
                    _strikePrice = new SimpleValuePropertyEx<double>("StrikePrice");
                    _strikePrice.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
                return _strikePrice;
            }
        }
    }
    /// <summary>
    /// Defines the base model for all
    /// model types that can be bound.
    /// </summary>
    public class Model : INotifyPropertyChanged
    {
        /// <summary>
        /// Backs the custom event below. NonSerialized keeps the subscriber list out of field-based
        /// serialization of any model.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Explicit accessors store the handlers in the field above instead of a
            // compiler-generated one.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The name is validated before the event object is built, so a misspelled name throws
            // instead of reaching listeners.
            CheckPropertyName(propertyName);
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers nothing happens. Derived classes may override this method to
            // intercept every raised event.
            if (_propertyChanged != null)
                _propertyChanged(this, e); // fire the event
        }

        /// <summary>
        /// Looks up the name among the TypeDescriptor properties of this instance. For example,
        /// "Symbol" passes on SymbolInfo because it has a public Symbol property, while "Symbols"
        /// throws InvalidOperationException. A null name skips the check.
        /// </summary>
        private void CheckPropertyName(string propertyName)
        {
            //Check the propertyName
            if (propertyName != null
                && TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                throw new InvalidOperationException(
                    String.Format("The property with the propertyName '{0}' doesn't exist.", propertyName));
            }
        }
    }
    /// <summary>
    /// Wraps a reference value, with null meaning empty, plus an Enable flag. It raises "Value",
    /// "HasValue" and "Enable", and ToString returns the name given at construction, which owner
    /// models use as their event name.
    /// </summary>
    public class SimpleClassProperty<T> : Model where T : class
    {
        private readonly string _propName;
        private T _data;
        private bool _enable;

        /// <summary>
        /// For a reference type default(T) is null, so an empty wrapper converts to null, the same
        /// as its Value.
        /// </summary>
        public static implicit operator T(SimpleClassProperty<T> value)
        {
            if (!value.HasValue)
                return default(T);
            return value.Value;
        }

        public override string ToString()
        {
            return _propName;
        }
        public SimpleClassProperty(string name)
        {
            _propName = name;
            _data = default(T);
        }
        /// <summary>
        /// Receives events from a held value that implements INotifyPropertyChanged. Any property
        /// change on that value is reported as this wrapper's "Value", except "HasValue" and
        /// "Enable", which keep their names.
        /// </summary>
        private void OnPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // internal property change event handler 
            if (e.PropertyName != "HasValue" && e.PropertyName != "Enable" && e.PropertyName != "Enable")
            {
                RaisePropertyChanged("Value");
            }
            else
            {
                RaisePropertyChanged(e.PropertyName);
            }
        }
        /// <summary>
        /// Raises HasValue but not Value, so owner models that forward only Value stay silent on a
        /// reset.
        /// </summary>
        public void Reset()
        {
            _data = default(T);
            RaisePropertyChanged("HasValue");
        }
        /// <summary>
        /// Gets or Sets the value of _data
        /// </summary>
        public T Value
        {
            get
            {
                return _data;
            }
            set
            {
                // A new value is taken when the current data is null or differs by T's Equals. So
                // "ES" over "ES" raises nothing, "ES" over "NQ" raises Value, and "ES" over null
                // raises Value then HasValue. Assigning null over null still passes and raises
                // both.
                if ((_data != null && !_data.Equals(value)) || (_data == null))
                {
                    // Captured before the assignment, so HasValue is raised only on the move from
                    // empty. Going from a value to null raises Value alone.
                    bool isNull = !HasValue;
                    // The replaced value is unhooked, so its later edits no longer reach this
                    // property.
                    if (_data is INotifyPropertyChanged)
                    {
                        (_data as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(OnPropertyChange);
                    }
                    _data = value;
                    // Hooking after the assignment means events from the new value flow through
                    // OnPropertyChange.
                    if (_data is INotifyPropertyChanged)
                    {
                        (_data as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(OnPropertyChange);
                    }
                    // Value is always raised before HasValue, so listeners see the new value
                    // before the emptiness change.
                    RaisePropertyChanged("Value");
                    if (isNull) RaisePropertyChanged("HasValue");
                }
            }
        }
        /// <summary>
        /// Set value without firing a change notification
        /// </summary>
        public void SetValueWithoutNotification(T newValue)
        {
            // Do not modify isNull & fire Value update. 
            _data = newValue;
        }
        /// <summary>
        /// Gets or sets the Enable property.
        /// </summary>
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                // Enable is raised only when the flag actually flips.
                if (_enable != value)
                {
                    _enable = value;
                    RaisePropertyChanged("Enable");
                }
            }
        }
        /// <summary>
        /// Gets the HasValue property.
        /// </summary>
        public bool HasValue
        {
            get
            {
                // Reads the field directly, so it also reflects data stored through
                // SetValueWithoutNotification.
                return (_data != null);
            }
        }

        public static bool operator ==(SimpleClassProperty<T> lhs, SimpleClassProperty<T> rhs)
        {
            // The object casts make these null checks reference comparisons instead of calls back
            // into this operator.
            if (((object)lhs) == null)
            {
                if (((object)rhs) == null)
                    return true;
                return false;
            }
            // A non-null left side hands off to the typed Equals, which also handles a null right
            // side.
            return lhs.Equals(rhs);
        }
        public static bool operator !=(SimpleClassProperty<T> lhs, SimpleClassProperty<T> rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(System.Object obj)
        {
            return Equals(obj as SimpleClassProperty<T>);
        }

        /// <summary>
        /// Mixes the value's hash with Enable, matching Equals, so wrappers that are equal hash
        /// alike. An empty wrapper contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (Value == null ? 0 : Value.GetHashCode()) ^ Enable.GetHashCode();
        }

        /// <summary>
        /// Equal when both have the same runtime type, equal values by object.Equals and the same
        /// Enable flag. The name is not compared, so "Symbol" and "BaseSymbol" wrappers that both
        /// hold "ES" with Enable off are equal.
        /// </summary>
        public bool Equals(SimpleClassProperty<T> price)
        {
            if ((object)price == null)
            {
                return false;
            }

            if ((object)this == price)
            {
                return true;
            }

            // Different closed generic types or subclasses are never equal, even when their values
            // match.
            if (GetType() != price.GetType())
            {
                return false;
            }

            // Values are compared with their own Equals, which for string means comparing the
            // text.
            return (object.Equals(Value, price.Value) && (Enable == price.Enable));
        }
    }
    /// <summary>
    /// SimpleValueProperty
    /// </summary>
    public class SimpleValueProperty<T> : Model where T : struct, IComparable
    {
        /// <summary>
        /// Stored as a nullable T so that empty can be told apart from default(T). Value and the
        /// implicit conversion both read an empty wrapper as default(T), e.g. 0 or false.
        /// </summary>
        private readonly string _propName;
        private T? _data;
        private bool _enable;

        public SimpleValueProperty(string name)
        {
            _propName = name;
        }

        public override string ToString()
        {
            return _propName;
        }
        /// <summary>
        /// An empty int wrapper converts to 0 and an empty bool wrapper to false.
        /// </summary>
        public static implicit operator T(SimpleValueProperty<T> value)
        {
            if (!value.HasValue)
                return default(T);
            return value.Value;
        }

        /// <summary>
        /// Clears to empty and raises only HasValue. Owners filtering for Value do not forward
        /// this.
        /// </summary>
        public void Reset()
        {
            _data = null;
            RaisePropertyChanged("HasValue");
        }
        /// <summary>
        /// Gets or Sets the value of _data
        /// </summary>
        public T Value
        {
            get
            {
                if (!_data.HasValue)
                    return default(T);
                return (T)_data;
            }
            set
            {
                // Changes are detected with IComparable.CompareTo. Setting 5 over 5 raises
                // nothing, and 5 over 6 raises Value. A first assignment of 0 raises Value and
                // HasValue, even though the getter already returned 0 while empty.
                bool isNull = !_data.HasValue;
                if (!_data.HasValue || _data.Value.CompareTo(value) != 0)
                {
                    _data = value;
                    RaisePropertyChanged("Value");
                }
                // Raised after Value and only when the wrapper was empty before this set.
                if (isNull) RaisePropertyChanged("HasValue");
            }
        }

        /// <summary>
        /// Gets or sets the Enable property.
        /// </summary>
        public bool Enable
        {
            get { return _enable; }
            set
            {
                if (_enable != value)
                {
                    _enable = value;
                    RaisePropertyChanged("Enable");
                }
            }
        }
        /// <summary>
        /// Gets the HasValue property.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return _data.HasValue;
            }
        }
        public static bool operator ==(SimpleValueProperty<T> lhs, SimpleValueProperty<T> rhs)
        {
            if (((object)lhs) == null)
            {
                if (((object)rhs) == null)
                    return true;
                return false;
            }
            return lhs.Equals(rhs);
        }
        public static bool operator !=(SimpleValueProperty<T> lhs, SimpleValueProperty<T> rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(System.Object obj)
        {
            return Equals(obj as SimpleValueProperty<T>);
        }

        public override int GetHashCode()
        {
            // Nullable's GetHashCode returns the stored value's hash when one is present. Enable
            // is mixed in to match Equals.
            return (!_data.HasValue ? 0 : _data.GetHashCode()) ^ Enable.GetHashCode();
        }

        /// <summary>
        /// Two empty wrappers are equal, while an empty one and a valued one are not. Two valued
        /// wrappers are equal when CompareTo returns 0. Enable must match in both cases, and the
        /// name is ignored.
        /// </summary>
        public bool Equals(SimpleValueProperty<T> price)
        {
            if ((object)price == null)
            {
                return false;
            }

            if ((object)this == price)
            {
                return true;
            }

            if (GetType() != price.GetType())
            {
                return false;
            }
            // If only one side has a value return false.
            else if (_data.HasValue && !price.HasValue)
            {
                return false;
            }
            else if (!_data.HasValue && price.HasValue)
            {
                return false;
            }

            // Both sides now either have or lack a value. The short-circuit means _data.Value is
            // read only when a value exists.
            return (((!_data.HasValue && !price.HasValue) || (_data.Value.CompareTo(price.Value) == 0)) && (Enable == price.Enable));
        }
    }

    /// <summary>
    /// SimpleValuePropertyEx
    /// </summary>
    public class SimpleValuePropertyEx<T> : SimpleValueProperty<T> where T : struct, IComparable
    {
        #region members
        /// <summary>
        /// Text held alongside the numeric value. It is independent of it: setting one changes
        /// neither the other nor HasValue.
        /// </summary>
        private string _stringValue;
        #endregion

        public SimpleValuePropertyEx(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Gets or Sets StringValue property
        /// </summary>
        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                // String equality compares text, so assigning the same text raises nothing.
                if (_stringValue == value)
                    return;
                _stringValue = value;
                // Owner models forward only "Value", so this event reaches only code subscribed to
                // the wrapper directly.
                RaisePropertyChanged("StringValue");
            }
        }
    }
    /// <summary>
    /// Wraps a lazily created BindingList&lt;T&gt; with an Enable flag. Items added through Add are
    /// hooked so that a change on any of them raises "Value", and a batch mode defers HasValue
    /// until the batch closes.
    /// </summary>
    public class CollectionProperty<T> : Model where T : INotifyPropertyChanged
    {
        private readonly string _propName;
        private BindingList<T> _list;
        private bool _enable;
        /// <summary>
        /// True while a batch is open. Add then withholds HasValue, and closing the batch raises it
        /// once.
        /// </summary>
        private bool _listUpdate;

        public CollectionProperty(string propName)
        {
            _propName = propName;
            _listUpdate = false;
        }

        public override string ToString()
        {
            return _propName;
        }
        /// <summary>
        /// Any change on any hooked item is reported as "Value", without saying which item or
        /// property changed.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs arg)
        {
            RaisePropertyChanged("Value");
        }

        public T this[int index]
        {
            get
            {
                if (_list != null)
                {
                    // An index that is negative or not below Count, or a missing list, yields
                    // default(T) instead of throwing. With three items, indexes -1 and 3 both give
                    // default(T).
                    if (index >= 0 && _list.Count > index)
                    {
                        return _list[index];
                    }
                    else
                    {
                        return default(T);
                    }
                }
                else
                {
                    return default(T);
                }
            }
        }

        public BindingList<T> Value
        {
            get
            {
                // Creates the list on demand. Items added straight to this list skip Add, so they
                // are not hooked and raise nothing here.
                return _list ?? (_list = new BindingList<T>());
            }
        }

        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                if (_enable != value)
                {
                    _enable = value;
                    RaisePropertyChanged("Enable");
                }
            }
        }

        public bool HasValue
        {
            get
            {
                // At least one item is needed. A list that exists but is empty counts as having no
                // value.
                return ((_list != null) && (_list.Count > 0));
            }
        }

        /// <summary>
        /// add an item to the collection
        /// </summary>
        public void Add(T data)
        {
            if (_list == null)
            {
                _list = new BindingList<T>();
            }
            // Checked before the add, so HasValue is announced only for the first item.
            bool isNull = !HasValue;
            // This subscription is the one Clear removes, which is why items should go through
            // Add.
            data.PropertyChanged += OnPropertyChanged;
            _list.Add(data);
            // Value is raised for every add, even inside a batch.
            RaisePropertyChanged("Value");
            // For example, opening a batch and adding three items to an empty list raises Value
            // three times and HasValue never. StartBatchUpdate(false) then raises HasValue once.
            if (isNull && !_listUpdate)
                RaisePropertyChanged("HasValue");
        }

        /// <summary>
        /// remove and release all resources contained in the collection
        /// </summary>
        public void Clear()
        {
            if (_list != null)
            {
                // The items are unhooked so that they no longer raise Value on this collection.
                foreach (T item in _list)
                    item.PropertyChanged -= OnPropertyChanged;
                _list.Clear();
                // Raised whenever a list exists, even if it was already empty, and regardless of
                // batch state.
                RaisePropertyChanged("HasValue");
            }
        }

        /// <summary>
        /// Passing true opens a batch. Passing false closes it and raises HasValue, but only if a
        /// batch was open, so an unmatched false raises nothing.
        /// </summary>
        public void StartBatchUpdate(bool bStart)
        {
            if (_listUpdate && !bStart)
            {
                RaisePropertyChanged("HasValue");
            }
            _listUpdate = bStart;
        }
    }
    /// <summary>
    /// CollectionPropertyEx
    /// </summary>
    public class CollectionPropertyEx<T> : Model where T : class, IComparable, INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed store of items. Unlike CollectionProperty, items are not hooked, so changes inside
        /// an item raise nothing here.
        /// </summary>
        private readonly string _propName;
        /// <summary>
        /// Created once with the object and never replaced, so Value always hands out this same
        /// dictionary. Edits made through it skip the events raised by Add and Remove.
        /// </summary>
        private readonly Dictionary<string, T> _data = new Dictionary<string, T>();
        private bool _enable;
        private bool _listUpdate;

        public CollectionPropertyEx(string propName)
        {
            _propName = propName;
            _listUpdate = false;
        }
        public override string ToString()
        {
            return _propName;
        }
        /// <summary>
        /// Raised with the added item after each successful Add outside a batch, before "Count".
        /// </summary>
        public event AddingNewEventHandler OnAddNew;
        /// <summary>
        /// indexer for collection by key
        /// </summary>
        public T this[string key]
        {
            get
            {
                T val;
                // A missing key yields default(T), which is null since T is a class. A null key
                // makes the dictionary throw ArgumentNullException, and this indexer does not
                // catch it.
                if (_data != null && _data.TryGetValue(key, out val))
                {
                    return val;
                }
                else
                {
                    return default(T);
                }

            }
        }
        /// <summary>
        /// Get Item by key
        /// </summary>
        public T Get(string key)
        {
            return this[key];
        }

        public Dictionary<string, T> Value
        {
            get
            {
                return _data;
            }
        }

        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                if (_enable != value)
                {
                    _enable = value;
                    RaisePropertyChanged("Enable");
                }
            }
        }
        public bool HasValue
        {
            get
            {
                return (_data.Count > 0);
            }
        }
        public int Count
        {
            get
            {
                return _data.Count;
            }
        }
        /// <summary>
        /// add an item to the collection by key
        /// </summary>
        public void Add(string key, T value)
        {
            // Taken before the insert so that HasValue can be raised only for the first item.
            bool isNull = !HasValue;

            try
            {
                // A duplicate key keeps the existing item and, like a failed insert, raises
                // nothing.
                if (_data.ContainsKey(key))
                    return;
                _data.Add(key, value);
            }
            catch (Exception)
            {
                // A null key ends up here, because ContainsKey throws ArgumentNullException inside
                // the try. The item is dropped and nothing is raised.
                return;
            }
            // Inside a batch neither OnAddNew nor Count is raised. Closing the batch raises only
            // HasValue, so Count listeners must re-read after a batch.
            if (!_listUpdate)
            {
                if (OnAddNew != null)
                {
                    OnAddNew(this, new AddingNewEventArgs(value));
                }
                RaisePropertyChanged("Count");
            }
            // Adding "ES" to an empty collection outside a batch raises OnAddNew, Count, then
            // HasValue. A second key raises only OnAddNew and Count.
            if (isNull && !_listUpdate) RaisePropertyChanged("HasValue");
        }

        /// <summary>
        /// Determine whether there is matching key
        /// </summary>
        public bool ContainsKey(string key)
        {
            return _data.ContainsKey(key);
        }
        /// <summary>
        /// Remove a particular object from the collection
        /// </summary>
        public void Remove(string key)
        {
            // Captured before removal, so HasValue can be raised exactly when this call empties
            // the collection.
            bool hadValue = HasValue;
            try
            {
                // A missing key returns false without throwing. Only a null key throws, and the
                // catch below returns before any event.
                _data.Remove(key);
            }
            catch (Exception)
            {
                return;
            }
            if (!_listUpdate)
            {
                // Count is raised even when the key was absent and nothing changed.
                RaisePropertyChanged("Count");
            }
            // HasValue is raised only when this removal took the last item, outside a batch.
            if (hadValue && !HasValue && !_listUpdate) RaisePropertyChanged("HasValue");
        }
        /// <summary>
        /// remove and release all resources contained in the collection
        /// </summary>
        public void Clear()
        {
            // Raises HasValue even if the dictionary was already empty, never Count, and
            // regardless of batch state.
            _data.Clear();
            RaisePropertyChanged("HasValue");
        }

        /// <summary>
        /// Same batch rule as CollectionProperty: false after true raises HasValue once, and any
        /// other call only sets the flag.
        /// </summary>
        public void StartBatchUpdate(bool bStart)
        {
            if (_listUpdate && !bStart)
            {
                RaisePropertyChanged("HasValue");
            }
            _listUpdate = bStart;
        }
    }

    /// <summary>
    /// A possibly empty double with a PriceType. An empty price reads as 0 and raises "Value",
    /// "HasValue" and "PriceType". Its ToString is always "Price", since no name is passed in.
    /// </summary>
    public class Price : Model
    {
        private Double? _value;
        private AutoPrice _auto;

        /// <summary>
        /// An empty price converts to 0, the same number as a real zero. Only HasValue tells them
        /// apart.
        /// </summary>
        public static implicit operator Double(Price value)
        {
            if (!value.HasValue)
                return 0;
            return value.Value;
        }
        public override string ToString()
        {
            return "Price";
        }
        /// <summary>
        /// Gets or Sets the value of _value
        /// </summary>
        public Double Value
        {
            get
            {
                if (_value == null)
                    return 0;
                // The nullable holds a value here, so the conversion just unwraps it.
                return Convert.ToDouble(_value);
            }
            set
            {
                bool isNull = !HasValue;
                // The lifted != compares the stored double with the new one. Setting 2.5 over 2.5
                // raises nothing, while NaN never equals itself, so setting NaN again raises Value
                // each time.
                if (!_value.HasValue || _value != value)
                {
                    _value = value;
                    RaisePropertyChanged("Value");
                }
                // Raised after Value, and only for the first assignment after construction or
                // Reset.
                if (isNull) RaisePropertyChanged("HasValue");
            }
        }
        /// <summary>
        /// Gets or Sets the PriceType
        /// </summary>
        public AutoPrice PriceType
        {
            get
            {
                return _auto;
            }
            set
            {
                // PriceType is raised only when the new type differs from the current one by !=.
                if (_auto != value)
                {
                    _auto = value;
                    RaisePropertyChanged("PriceType");
                }
            }
        }
        /// <summary>
        /// Gets the HasValue property.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return _value.HasValue;
            }
        }
        /// <summary>
        /// Reset the property values
        /// </summary>
        public void Reset()
        {
            // Clears only the number, so PriceType survives a reset. Only HasValue is raised.
            _value = null;
            RaisePropertyChanged("HasValue");
        }

        public static bool operator ==(Price lhs, Price rhs)
        {
            if (((object)lhs) == null)
            {
                // Two null references are equal, and a null left side never equals an instance.
                return ((object)rhs) == null;
            }
            return lhs.Equals(rhs);
        }
        public static bool operator !=(Price lhs, Price rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(System.Object obj)
        {
            return Equals(obj as Price);
        }

        public override int GetHashCode()
        {
            // Combines the value, or 0 when empty, with PriceType, matching the fields that Equals
            // compares.
            return (!_value.HasValue ? 0 : _value.GetHashCode()) ^ _auto.GetHashCode();
        }

        /// <summary>
        /// Equal when both have the same runtime type, both are empty or both hold a value, the
        /// PriceTypes match and the values are equal. An empty price and a price of 0 are unequal,
        /// even though both read as 0.
        /// </summary>
        public bool Equals(Price price)
        {
            if ((object)price == null)
            {
                return false;
            }

            if ((object)this == price)
            {
                return true;
            }

            if (GetType() != price.GetType())
            {
                return false;
            }

            // If only one side has a value return false.
            if (_value.HasValue != price.HasValue)
            {
                return false;
            }

            if (_auto != price.PriceType)
            {
                return false;
            }

            // With HasValue and PriceType already matched above, this returns true when both are
            // empty or when the two doubles are equal by ==.
            return ((!_value.HasValue && !(price.HasValue)) || (_value.Value == price.Value)) && ((!price.HasValue) || (_auto == price.PriceType));
        }
    }
}
