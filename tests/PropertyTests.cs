/*
 * Checks the building blocks the models share: value and class properties, the Ex variant with a
 * string form, Model's check on notice names, and Price. The tests pin which notices each setter
 * raises and in what order. They also show that equal assignments stay silent, what Reset raises,
 * and how equality operators and hash codes compare.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace QuadaRo.Domain.OX.Managed.Tests
{
    public class PropertyTests
    {
        /// <summary>
        /// Exposes the protected RaisePropertyChanged, with Known as the one real property name the
        /// check can accept.
        /// </summary>
        private class NamedModel : Model
        {
            public int Known { get; set; }

            public void Raise(string name)
            {
                RaisePropertyChanged(name);
            }
        }

        [Fact]
        public void ValuePropertyRaisesValueOnChangeAndHasValueOnFirstSet()
        {
            SimpleValueProperty<int> qty = new SimpleValueProperty<int>("Quantity");
            List<string> names = Notices.Record(qty);
            // An unset int property converts to 0.
            Assert.Equal(0, (int)qty);

            // Even the default 0 counts as a first set, raising Value then HasValue. The equal
            // second set and the repeated Enable raise nothing.
            qty.Value = 0;
            qty.Value = 0;
            qty.Value = 5;
            qty.Enable = true;
            qty.Enable = true;
            Assert.Equal(new[] { "Value", "HasValue", "Value", "Enable" }, names);
            Assert.Equal(5, (int)qty);

            names.Clear();
            // Reset raises only HasValue and returns the value to 0.
            qty.Reset();
            Assert.Equal(new[] { "HasValue" }, names);
            Assert.False(qty.HasValue);
            Assert.Equal(0, qty.Value);
        }

        [Fact]
        public void ClassPropertyNotifiesAndForwardsChangesInsideItsValue()
        {
            SimpleClassProperty<string> route = new SimpleClassProperty<string>("Route");
            List<string> names = Notices.Record(route);
            Assert.Null((string)route);

            // The second string is a distinct object with equal content and raises nothing, so the
            // comparison is by value. SetValueWithoutNotification changes the value silently.
            route.Value = "ISLD";
            route.Value = new string(new[] { 'I', 'S', 'L', 'D' });
            route.SetValueWithoutNotification("ARCA");
            Assert.Equal(new[] { "Value", "HasValue" }, names);
            Assert.Equal("ARCA", (string)route);

            route.Reset();
            Assert.False(route.HasValue);

            SimpleClassProperty<Price> limit = new SimpleClassProperty<Price>("LimitPrice") { Value = new Price() };
            names = Notices.Record(limit);
            // Changes inside the held Price surface on the property: the PriceType change as
            // Value, and the Price's first value as Value then HasValue.
            limit.Value.PriceType = AutoPrice.Join;
            limit.Value.Value = 3;
            Assert.Equal(new[] { "Value", "Value", "HasValue" }, names);
        }

        [Fact]
        public void ValuePropertyExRaisesStringValueOnChangeOnly()
        {
            SimpleValuePropertyEx<double> last = new SimpleValuePropertyEx<double>("Last");
            List<string> names = Notices.Record(last);

            // Setting the string form raises only StringValue, not Value or HasValue, and the
            // equal second set raises nothing.
            last.StringValue = "10.5";
            last.StringValue = "10.5";
            Assert.Equal(new[] { "StringValue" }, names);
        }

        [Fact]
        public void ValuePropertyEqualityComparesValueEnableAndType()
        {
            // Equality ignores the name, so equal values give == and equal hash codes, and two
            // unset properties are equal. An unset property differs from a set one, and the Ex
            // type differs despite sharing value 5. Comparing with null gives false, and a
            // differing Enable breaks equality too.
            SimpleValueProperty<int> a = new SimpleValueProperty<int>("A") { Value = 5 };
            SimpleValueProperty<int> b = new SimpleValueProperty<int>("B") { Value = 5 };
            Assert.True(a == b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());

            Assert.False(a == new SimpleValueProperty<int>("C"));
            Assert.True(new SimpleValueProperty<int>("C") == new SimpleValueProperty<int>("D"));
            Assert.False(a.Equals(new SimpleValuePropertyEx<int>("E") { Value = 5 }));
            Assert.False(a == null);

            b.Enable = true;
            Assert.True(a != b);
        }

        [Fact]
        public void ClassPropertyEqualityComparesValuesWithTheirOwnEquals()
        {
            // Strings built differently compare equal by content, and Price values compare by
            // Price's own equality rather than by reference.
            SimpleClassProperty<string> a = new SimpleClassProperty<string>("A") { Value = new string('x', 3) };
            SimpleClassProperty<string> b = new SimpleClassProperty<string>("B") { Value = "xx" + "x" };
            Assert.True(a == b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());

            SimpleClassProperty<Price> p = new SimpleClassProperty<Price>("P") { Value = new Price { Value = 1 } };
            SimpleClassProperty<Price> q = new SimpleClassProperty<Price>("Q") { Value = new Price { Value = 1 } };
            Assert.True(p == q);

            b.Enable = true;
            Assert.True(a != b);
        }

        [Fact]
        public void ModelRejectsUnknownNamesAndLetsNullThrough()
        {
            NamedModel model = new NamedModel();
            List<string> names = Notices.Record(model);

            // A name that is not a property of the model throws InvalidOperationException. Null
            // passes through, and PropertyChanged handlers take a null name to mean every property
            // changed.
            Assert.Throws<InvalidOperationException>(() => model.Raise("Unknown"));
            model.Raise("Known");
            model.Raise(null);
            Assert.Equal(new[] { "Known", null }, names);
        }

        [Fact]
        public void PriceNotifiesReadsZeroWhenEmptyAndResets()
        {
            Price price = new Price();
            List<string> names = Notices.Record(price);
            // An empty Price converts to 0.
            Assert.Equal(0, (double)price);

            // The first set, even to 0, raises Value then HasValue, and the repeated sets of the
            // same value or type raise nothing.
            price.Value = 0;
            price.Value = 0;
            price.PriceType = AutoPrice.Bid;
            price.PriceType = AutoPrice.Bid;
            Assert.Equal(new[] { "Value", "HasValue", "PriceType" }, names);
            Assert.True(price.HasValue);

            names.Clear();
            // Reset raises only HasValue and returns the value to 0.
            price.Reset();
            Assert.Equal(new[] { "HasValue" }, names);
            Assert.False(price.HasValue);
            Assert.Equal(0, price.Value);
        }

        [Fact]
        public void PriceEqualityComparesValueAndType()
        {
            // Two prices are equal only when both value and type match, so a different value, a
            // missing type or a missing value each breaks equality. Two empty prices are equal,
            // two null references are equal, and a price compared with null gives false.
            Price a = new Price { Value = 2, PriceType = AutoPrice.Join };
            Price b = new Price { Value = 2, PriceType = AutoPrice.Join };
            Assert.True(a == b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());

            Assert.False(a == new Price { Value = 3, PriceType = AutoPrice.Join });
            Assert.False(a == new Price { Value = 2 });
            Assert.False(a == new Price { PriceType = AutoPrice.Join });
            Assert.True(new Price() == new Price());
            Assert.True((Price)null == null);
            Assert.False(a == null);
        }
    }
}
