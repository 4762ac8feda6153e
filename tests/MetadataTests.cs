/*
 * Checks the small info models and MarketData. Field value changes reach the parent as notices
 * named after the field. CompareTo either orders by a key field or reports any difference, and
 * ResetAll and MemberwiseAssign clear or copy the fields. MarketData keeps Change equal to Last
 * minus Previous once both exist.
 */
using System.Collections.Generic;
using Xunit;

namespace QuadaRo.Domain.OX.Managed.Tests
{
    public class MetadataTests
    {
        [Fact]
        public void SymbolInfoRaisesValueChangesUnderChildNamesComparesAndResets()
        {
            SymbolInfo info = new SymbolInfo();
            List<string> names = Notices.Record(info);

            info.Symbol.Value = "IBM";
            info.Description.Value = "International Business Machines";
            info.Exchange.Value = "NYSE";
            info.Exchange.Enable = true;
            // Four assignments produce only three notices, because turning Exchange.Enable on
            // raises nothing on the parent.
            Assert.Equal(new[] { "Symbol", "Description", "Exchange" }, names);

            SymbolInfo other = new SymbolInfo();
            other.Symbol.Value = "MSFT";
            // Comparison goes by Symbol, and "IBM" sorts before "MSFT".
            Assert.True(info.CompareTo(other) < 0);
            // An argument that is not a SymbolInfo gives -1, even a string equal to the symbol.
            Assert.Equal(-1, info.CompareTo("IBM"));

            info.ResetAll();
            Assert.False(info.Symbol.HasValue || info.Description.HasValue || info.Exchange.HasValue);
            other.ResetAll();
            Assert.False(other.Symbol.HasValue);
        }

        [Fact]
        public void AccountInfoRaisesValueChangesUnderChildNamesComparesAndResets()
        {
            AccountInfo info = new AccountInfo();
            List<string> names = Notices.Record(info);

            info.Account.Value = "B1";
            info.Alias.Value = "Main";
            info.CanShowAlias.Value = true;
            info.CanShowAlias.Enable = true;
            Assert.Equal(new[] { "Account", "Alias", "CanShowAlias" }, names);

            AccountInfo other = new AccountInfo();
            other.Account.Value = "A1";
            // Ordered by Account: "B1" sorts after "A1".
            Assert.True(info.CompareTo(other) > 0);
            // A null argument gives -1.
            Assert.Equal(-1, info.CompareTo(null));

            info.ResetAll();
            Assert.False(info.Account.HasValue || info.Alias.HasValue || info.CanShowAlias.HasValue);
            other.ResetAll();
            Assert.False(other.Account.HasValue);
        }

        [Fact]
        public void LogOnInfoAssignsEveryMemberAndComparesForEquality()
        {
            LogOnInfo src = new LogOnInfo();
            src.CustomerId.Value = "joe";
            src.IsSim.Value = true;
            src.ConnectionStatus.Value = 1;
            LogOnInfo dst = new LogOnInfo();
            List<string> names = Notices.Record(dst);

            // The target raises one notice per copied member, named after that member, in the
            // order CustomerId, IsSim, ConnectionStatus.
            dst.MemberwiseAssign(src);
            Assert.Equal(new[] { "CustomerId", "IsSim", "ConnectionStatus" }, names);
            Assert.Equal("joe", (string)dst.CustomerId);
            Assert.Equal(1, (int)dst.ConnectionStatus);
            Assert.Equal(0, dst.CompareTo(src));

            // CompareTo reports only equality: 0 when every member matches, otherwise 1. It gives
            // 1 even for "ann", which sorts before "joe", and 1 for an argument of another type.
            dst.IsSim.Value = false;
            Assert.Equal(1, dst.CompareTo(src));
            dst.IsSim.Value = true;
            dst.CustomerId.Value = "ann";
            Assert.Equal(1, dst.CompareTo(src));
            Assert.Equal(1, dst.CompareTo("joe"));
        }

        [Fact]
        public void MarketDataKeepsChangeAsLastMinusPreviousWhicheverSideChangesLast()
        {
            MarketData data = new MarketData();
            List<string> names = Notices.Record(data);

            // Setting Previous alone raises no Change because Last has no value yet. Setting Last
            // then gives 101.5 - 100 = 1.5, and the Change notice comes before the Last notice
            // that caused it.
            data.Previous.Value = 100;
            data.Last.Value = 101.5;
            Assert.Equal(1.5, (double)data.Change);
            Assert.Equal(new[] { "Previous", "Change", "Last" }, names);

            names.Clear();
            // A new Previous recomputes 101.5 - 101 = 0.5, again with Change first. The Volume
            // change raises no notice on MarketData.
            data.Previous.Value = 101;
            data.Volume.Value = 500;
            Assert.Equal(0.5, (double)data.Change);
            Assert.Equal(new[] { "Change", "Previous" }, names);
        }

        [Fact]
        public void MarketDataLeavesChangeAloneUntilBothSidesExist()
        {
            MarketData data = new MarketData();
            // With Previous never set, Change stays unset rather than taking 101.5.
            data.Last.Value = 101.5;
            Assert.False(data.Change.HasValue);
        }
    }
}
