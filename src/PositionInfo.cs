/*
 * Holds a position's prices, profit and loss, quantities and contract details as observable
 * property objects. Each object is created lazily on the first read of its getter and subscribed
 * at that moment to a handler that relays "Value" changes as notifications of the position.
 * CompareTo orders positions by symbol followed by account. MemberwiseAssign copies every field
 * from another position, which creates any missing property objects on both sides.
 */
using System;
using System.Windows;
using QuadaRo.Domain.OX.Managed;
using System.ComponentModel;



namespace QuadaRo.Domain.OX.Managed
{
    /// <summary>
    /// IComparable lets positions be sorted with the non-generic comparison, using the
    /// symbol-plus-account key built in CompareTo.
    /// </summary>
    public class PositionInfo : Model, IComparable
    {
        /// <summary>
        /// Only notifications whose name equals "Value", ignoring case, are forwarded. A property
        /// reporting "value" passes, while any other name is dropped. The name raised on the
        /// position is whatever sender.ToString() yields.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.Compare(e.PropertyName, "Value", true) != 0)
                return;
            RaisePropertyChanged(sender.ToString());
        }
        /// <summary>
        /// Each getter creates its property and subscribes it the first time it is read. Reading
        /// any getter, even just to compare or copy, therefore brings the property into existence.
        /// </summary>
        public SimpleValueProperty<double> AvgPrice
        {
            get
            {
                if (_AvgPrice == null)
                {
                    _AvgPrice = new SimpleValueProperty<double>("AvgPrice");
                    _AvgPrice.PropertyChanged += OnPropertyChanged;
                }
                return _AvgPrice;
            }
        }
        /// <summary>
        /// OpenPL and OpenPLSymbolCurrency use the Ex variant of the property type, while the other
        /// numeric fields use the plain one.
        /// </summary>
        public SimpleValuePropertyEx<double> OpenPL
        { 
            get
            {
                if (_OpenPL == null)
                {
                    _OpenPL = new SimpleValuePropertyEx<double>("OpenPL");
                    _OpenPL.PropertyChanged += OnPropertyChanged;
                }
                return _OpenPL;
            }
        }
        public SimpleValuePropertyEx<double> OpenPLSymbolCurrency
        {
            get
            {
                if (_OpenPLSymbolCurrency == null)
                {
                    _OpenPLSymbolCurrency = new SimpleValuePropertyEx<double>("OpenPLSymbolCurrency");
                    _OpenPLSymbolCurrency.PropertyChanged += OnPropertyChanged;
                }
                return _OpenPLSymbolCurrency;
            }
        }
        public SimpleValueProperty<double> PercentChange
        {
            get
            {
                if (_PercentChange == null)
                {
                    _PercentChange = new SimpleValueProperty<double>("PercentChange");
                    _PercentChange.PropertyChanged += OnPropertyChanged;
                }
                return _PercentChange;
            }
        }
        /// <summary>
        /// Quantity is held as a double here, so fractional quantities can be stored.
        /// </summary>
        public SimpleValueProperty<double> Quantity
        {
            get
            {
                if (_Qty == null)
                {
                    _Qty = new SimpleValueProperty<double>("Quantity");
                    _Qty.PropertyChanged += OnPropertyChanged;
                }
                return _Qty;
            }
        }
        public SimpleValueProperty<double> QuantityAvailable
        {
            get
            {
                if (_QuantityAvailable == null)
                {
                    _QuantityAvailable = new SimpleValueProperty<double>("QuantityAvailable");
                    _QuantityAvailable.PropertyChanged += OnPropertyChanged;
                }
                return _QuantityAvailable;
            }
        }
        public SimpleClassProperty<string> Symbol
        {
            get
            {
                if (_symbol == null)
                {
                    _symbol = new SimpleClassProperty<string>("Symbol");
                    _symbol.PropertyChanged += OnPropertyChanged;
                }
                return _symbol;
            }
        }
        public SimpleClassProperty<string> Account
        {
            get
            {
                if (_account == null)
                {
                    _account = new SimpleClassProperty<string>("Account");
                    _account.PropertyChanged += OnPropertyChanged;
                }
                return _account;
            }
        }
        public SimpleClassProperty<string> UnderlyingSymbol
        {
            get
            {
                if (_underliner == null)
                {
                    _underliner = new SimpleClassProperty<string>("UnderlyingSymbol");
                    _underliner.PropertyChanged += OnPropertyChanged;
                }
                return _underliner;
            }
        }
        /// <summary>
        /// Expiration is a DateTime, and its default before any assignment is DateTime's default
        /// value.
        /// </summary>
        public SimpleValueProperty<DateTime> Expiration
        {
            get
            {
                if(_expDate == null)
                {
                    _expDate = new SimpleValueProperty<DateTime>("Expiration");
                    _expDate.PropertyChanged += OnPropertyChanged;
                }
                return _expDate;
            }
        }
        public SimpleValueProperty<double> StrikePrice
        {
            get
            {
                if (_strikePrice == null)
                {
                    _strikePrice = new SimpleValueProperty<double>("StrikePrice");
                    _strikePrice.PropertyChanged += OnPropertyChanged;
                }
                return _strikePrice;
            }
        }
        public SimpleValueProperty<int> ContractSize
        {
            get
            {
                if (_contractSize == null)
                {
                    _contractSize = new SimpleValueProperty<int>("ContractSize");
                    _contractSize.PropertyChanged += OnPropertyChanged;
                }
                return _contractSize;
            }
        }
        public SimpleValueProperty<int> SymbolCategory
        {
            get
            {
                if (_symbolCategory == null)
                {
                    _symbolCategory = new SimpleValueProperty<int>("SymbolCategory");
                    _symbolCategory.PropertyChanged += OnPropertyChanged;
                }
                return _symbolCategory;
            }
        }
        public SimpleValueProperty<int> OptionType
        {
            get
            {
                if (_optionType == null)
                {
                    _optionType = new SimpleValueProperty<int>("OptionType");
                    _optionType.PropertyChanged += OnPropertyChanged;
                }
                return _optionType;
            }
        }
        /// <summary>
        /// obj must be a PositionInfo: the as cast gives null for any other type, and o.Symbol is
        /// then read through that null reference.
        /// </summary>
        public int CompareTo(Object obj)
        {
            PositionInfo o = obj as PositionInfo;
            // The key joins the String conversion of Symbol with that of Account and compares the
            // two strings. For example, "IBM"+"X1" sorts before "IBM"+"X2", so positions with the
            // same symbol fall in account order.
            return (((String)Symbol) + ((String)Account)).CompareTo(((String)o.Symbol) + ((String)o.Account));
        }
        /// <summary>
        /// Copies the fourteen fields in a fixed order. Each assignment goes through the getters,
        /// so any property missing on this position or on src is created first, and change
        /// notifications from this position arrive in the order listed.
        /// </summary>
        public void MemberwiseAssign(PositionInfo src)
        {
            // AvgPrice is copied through its Value. The lines after it assign the property objects
            // themselves, which relies on each property type converting to its value type.
            AvgPrice.Value = src.AvgPrice.Value;
            OpenPL.Value = src.OpenPL;
            OpenPLSymbolCurrency.Value = src.OpenPLSymbolCurrency;
            PercentChange.Value = src.PercentChange;
            Quantity.Value = src.Quantity;
            QuantityAvailable.Value = src.QuantityAvailable;
            Symbol.Value = src.Symbol;
            Account.Value = src.Account;
            UnderlyingSymbol.Value = src.UnderlyingSymbol;
            Expiration.Value = src.Expiration;
            StrikePrice.Value = src.StrikePrice;
            ContractSize.Value = src.ContractSize;
            SymbolCategory.Value = src.SymbolCategory;
            OptionType.Value = src.OptionType;
        }
        /// <summary>
        /// Every field starts as null and is filled only by its getter, so code inside the class
        /// should reach these through the getters rather than the fields.
        /// </summary>
        private SimpleValuePropertyEx<double> _OpenPL = null;
        private SimpleValuePropertyEx<double> _OpenPLSymbolCurrency = null;
        private SimpleValueProperty<double> _PercentChange = null;
        private SimpleValueProperty<double> _Qty = null;
        private SimpleValueProperty<double> _QuantityAvailable = null;
        private SimpleValueProperty<double> _AvgPrice = null;
        private SimpleClassProperty<string> _symbol = null;
        private SimpleClassProperty<string> _account = null;
        private SimpleClassProperty<string> _underliner = null;
        private SimpleValueProperty<int> _optionType = null;
        private SimpleValueProperty<DateTime> _expDate = null;
        private SimpleValueProperty<double> _strikePrice = null;
        private SimpleValueProperty<int> _contractSize = null;
        private SimpleValueProperty<int> _symbolCategory = null;
	}
}
