using JaldeBex.Model.Interface;

namespace JaldeBex.Model
{
    /// <summary>
    /// A tt_state entitlement; State is the state's MCT code.
    /// </summary>
    public class InstalledState : IEntitlementInstalledItem
    {
        public InstalledState(string state, bool isError)
        {
            State = state;
            IsError = isError;
        }

        public string State { get; private set; }
        public bool IsError { get; private set; }

        string IEntitlementInstalledItem.Name
        {
            get
            {
                return State;
            }
        }
    }
}
