/*
 * Checks Symbol, PositionInfo and Preferences. Symbol starts with unit defaults and raises one
 * notice per field. PositionInfo orders by symbol, then account, and copies its fields.
 * Preferences copies its settings with SetValue and derives IsRegularSession from the pre- and
 * post-market times and the current time, which BatchUpdating can hold back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace QuadaRo.Domain.OX.Managed.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Every publicly settable Preferences property except BatchUpdating, gathered once by
        /// reflection for the copy test.
        /// </summary>
        private static readonly PropertyInfo[] Settings = typeof(Preferences).GetProperties()
            .Where(p => p.SetMethod != null && p.SetMethod.IsPublic && p.Name != "BatchUpdating")
            .ToArray();

        [Fact]
        public void SymbolStartsWithUnitDefaultsRaisesFieldChangesAndResets()
        {
            Symbol symbol = new Symbol();
            // These six fields read 1 on a new Symbol, which is why the sample values avoid 1.
            Assert.Equal(1.0, (double)symbol.MinLot);
            Assert.Equal(1.0, (double)symbol.Increment);
            Assert.Equal(1L, (long)symbol.LotSize);
            Assert.Equal(1.0, (double)symbol.SymbolWinningFactor);
            Assert.Equal(1.0, (double)symbol.SymbolLoosingFactor);
            Assert.Equal(1.0, (double)symbol.MinimumPriceIncrement);

            foreach ((string name, List<string> raised) in Notices.RaisedByEachField(symbol))
            {
                // Each field raises exactly one notice, named after it, covering both enabling and
                // setting it.
                Assert.Equal(new[] { name }, raised);
            }

            List<string> names = Notices.Record(symbol);
            // Reset raises nothing and clears the fields set above, MinLot among them.
            symbol.Reset();
            Assert.Empty(names);
            Assert.False(symbol.MinLot.HasValue || symbol.SymbolName.HasValue);
        }

        [Fact]
        public void PositionInfoComparesBySymbolThenAccount()
        {
            PositionInfo a = new PositionInfo();
            PositionInfo b = new PositionInfo();
            a.Symbol.Value = "IBM";
            a.Account.Value = "A2";
            b.Symbol.Value = "IBM";
            b.Account.Value = "B1";
            // The symbols match, so the account decides: "A2" comes before "B1".
            Assert.True(a.CompareTo(b) < 0);

            b.Symbol.Value = "GE";
            // A different symbol decides regardless of account: "IBM" comes after "GE".
            Assert.True(a.CompareTo(b) > 0);
        }

        [Fact]
        public void PositionInfoAssignsEveryField()
        {
            PositionInfo src = new PositionInfo();
            foreach ((string name, Model field) in Notices.Fields(src))
            {
                // Each field gets a sample value that differs from its default, so a field left
                // uncopied would show up.
                Notices.SetValue(field, name);
            }
            PositionInfo dst = new PositionInfo();
            List<string> names = Notices.Record(dst);

            // Every field arrives in the target with the same value and raises a notice under its
            // own name.
            dst.MemberwiseAssign(src);
            Dictionary<string, Model> copied = Notices.Fields(dst).ToDictionary(f => f.Name, f => f.Field);
            foreach ((string name, Model field) in Notices.Fields(src))
            {
                Assert.Equal(Notices.ValueOf(field), Notices.ValueOf(copied[name]));
                Assert.Contains(name, names);
            }
        }

        [Fact]
        public void PreferencesSetValueCopiesEverySettingAndRaisesEachChange()
        {
            Preferences src = new Preferences();
            foreach (PropertyInfo setting in Settings)
            {
                // Booleans are flipped rather than set to true, so each one differs from its
                // default whatever that default is.
                setting.SetValue(src, setting.PropertyType == typeof(bool)
                    ? !(bool)setting.GetValue(src)
                    : Notices.Sample(setting.PropertyType, setting.Name));
            }
            Preferences dst = new Preferences();
            List<string> names = Notices.Record(dst);

            // SetValue copies every setting and raises a notice named after each one.
            dst.SetValue(src);
            foreach (PropertyInfo setting in Settings)
            {
                Assert.Equal(setting.GetValue(src), setting.GetValue(dst));
                Assert.Contains(setting.Name, names);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void IsRegularSessionTellsWhetherNowIsBetweenTheMarketTimes(bool inside)
        {
            Preferences pref = new Preferences();
            List<string> names = Notices.Record(pref);
            // Midnight to the last tick of the day holds now; midnight to a moment ago does not.
            DateTime post = inside ? DateTime.Today.AddDays(1).AddTicks(-1) : DateTime.Now;

            // IsRegularSession starts false, so its notice appears only when it turns true; the
            // PostMarketTime notice appears either way.
            pref.PreMarketTime = DateTime.Today.AddTicks(1);
            pref.PostMarketTime = post;
            Assert.Equal(inside, pref.IsRegularSession);
            Assert.Equal(inside, names.Contains("IsRegularSession"));
            Assert.Contains("PostMarketTime", names);
        }

        [Fact]
        public void BatchUpdatingHoldsBackTheSessionAndTheNotice()
        {
            Preferences pref = new Preferences();
            List<string> names = Notices.Record(pref);

            // While BatchUpdating is on, neither the time settings nor BatchUpdating itself raise
            // notices. IsRegularSession is not recomputed, though the times now span the whole
            // day.
            pref.BatchUpdating = true;
            pref.PreMarketTime = DateTime.Today.AddTicks(1);
            pref.PostMarketTime = DateTime.Today.AddDays(1).AddTicks(-1);
            Assert.False(pref.IsRegularSession);
            Assert.Empty(names);

            // Turning BatchUpdating off raises nothing. The next time change recomputes the
            // session and raises IsRegularSession before PostMarketTime; moving the end one tick
            // earlier still leaves now inside the day.
            pref.BatchUpdating = false;
            pref.PostMarketTime = pref.PostMarketTime.AddTicks(-1);
            Assert.True(pref.IsRegularSession);
            Assert.Equal(new[] { "IsRegularSession", "PostMarketTime" }, names);
        }
    }
}
