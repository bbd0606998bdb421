using System.Collections.ObjectModel;
using JaldeBex.Model;
using JaldeBex.Model.Interface;
using JaldeBex.Utility;
using Xunit;

namespace JaldeBex.Tests
{
    public class RulesTests
    {
        [Fact]
        public void CurrentSkuIsThePurchasedOneElseTheHighestUpgradeNotInError()
        {
            ObservableCollection<IEntitlementInstalledItem> upgrades = new ObservableCollection<IEntitlementInstalledItem>
            {
                new InstalledUpgrade("Premier", false),
                new InstalledUpgrade("HomeAndBusiness", true),
                new InstalledUpgrade("Deluxe", false)
            };

            Assert.Equal("Premier", EntitlementUtility.GetCurrentSKU(string.Empty, upgrades));
            Assert.Equal("Deluxe", EntitlementUtility.GetCurrentSKU("Deluxe", upgrades));
            Assert.Equal(string.Empty, EntitlementUtility.GetCurrentSKU(null, new ObservableCollection<IEntitlementInstalledItem>
            {
                new InstalledUpgrade("Premier", true)
            }));
        }

        [Fact]
        public void EncoderGivesItsDocumentedExample()
        {
            Assert.Equal("AE", new Encoder("A").Encrypt("A"));
        }
    }
}
