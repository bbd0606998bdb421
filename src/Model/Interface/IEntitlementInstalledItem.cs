namespace JaldeBex.Model.Interface
{
    /// <summary>
    /// An entitlement file found in the product folder: its name and whether it is in error.
    /// </summary>
    public interface IEntitlementInstalledItem
    {
        string Name { get; }
        bool IsError { get; }
    }
}
