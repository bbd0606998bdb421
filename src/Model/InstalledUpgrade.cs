using JaldeBex.Model.Interface;

namespace JaldeBex.Model
{
    /// <summary>
    /// A tt_upgrade entitlement; Name is the SKU it unlocks, such as Premier.
    /// </summary>
    public class InstalledUpgrade : IEntitlementInstalledItem
    {
        public InstalledUpgrade(string name, bool isError)
        {
            Name = name;
            IsError = isError;
        }

        public string Name { get; private set; }
        public bool IsError { get; private set; }
    }
}
