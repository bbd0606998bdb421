using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using JaldeBex.Mediator;
using JaldeBex.Model;
using JaldeBex.Model.Interface;
using JaldeBex.Utility;
using JaldeBex.ViewModel.Repository;
using Action = System.Action;

namespace JaldeBex.ViewModel
{
    /// <summary>
    /// Holds the product details for the chosen SKU and runs uninstalls and repairs through events
    /// the window answers, so it never shows dialogs itself.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private PersonalGUIDs personalGUIDs = new PersonalGUIDs();
        private BusinessGUIDs businessGUIDs = new BusinessGUIDs();

        private Dictionary<string, string> StateGUIDs;
        private string installConfigFilePath;
        private XmlDocument productConfiguration;

        private string currentSKU;
        private string purchasedSKU;

        private string purchaseProductName;
        private string productVersion;
        private string installDir;
        private string formsPath;
        private bool isFreeStates;
        private bool isFreeStatesDeluxe;
        private bool isFreeStatesPremier;
        private bool isFreeStatesHomeAndBusiness;
        private string purchaseProductTitle;
        private string productChannel;

        private ObservableCollection<IEntitlementInstalledItem> installedStates = new ObservableCollection<IEntitlementInstalledItem>();
        private ObservableCollection<IEntitlementInstalledItem> installedUpgrades = new ObservableCollection<IEntitlementInstalledItem>();

        private bool isBizSKU;

        private string applicationName;

        private ObservableCollection<FormsetInfo> formsetInfoList = new ObservableCollection<FormsetInfo>();

        public Func<string, bool> StatesRemoveConfirmEvent;
        public Action<string> StatesRemoveErrorEvent;
        public Action StatesRemoveStartEvent;
        public Action StatesRemoveEndEvent;

        /// <summary>
        /// Rebuilds everything for the current SKU: the state list, the installer GUID maps, the
        /// product configuration and the installed entitlements. It stops early, without raising
        /// change notifications, when no install config path is found.
        /// </summary>
        void RefreshProductDetails()
        {
            FormsetInfoList = FormsetInfoMapUtility.GetFormsetInfoList(IsBizSKU);
            if (FormsetInfoList != null && FormsetInfoList.Any())
            {
                SelectedFormsetInfo = FormsetInfoList.FirstOrDefault();

            }

            // Re-enabled on every refresh so that switching SKU undoes any disabled state left
            // over from a removal.
            IsPerStatesRemoveEnabled = true;

            if (IsBizSKU)
            {
                StateGUIDs = businessGUIDs.GetStateGUIDs();
                // The triple brace yields a literal brace pair around the product GUID, which is
                // the form the install config lookup is given.
                applicationName = $"{{{businessGUIDs.GetGUIDs("WinBizRelease")}}}";
            }
            else
            {
                StateGUIDs = personalGUIDs.GetStateGUIDs();
                applicationName = $"{{{personalGUIDs.GetGUIDs("WinPerRelease")}}}";
            }

            // An empty or blank result means the product is not installed, and the remaining
            // fields then keep their earlier values.
            installConfigFilePath = EntitlementUtility.GetInstallConfigFilePath(applicationName);

            if (string.IsNullOrWhiteSpace(installConfigFilePath))
            {
                return;
            }

            productConfiguration = GetProductConfiguration(installConfigFilePath);

            // Assumes the root node, its name and version attributes and the INIFiles node all
            // exist; a missing one throws a NullReferenceException out of the constructor or the
            // SKU setter.
            XmlNode rootNode = productConfiguration.SelectSingleNode("ProductConfiguration");
            purchaseProductName = rootNode.Attributes["name"].Value;
            productVersion = rootNode.Attributes["version"].Value;

            XmlNode iniFileNode = rootNode.SelectSingleNode("INIFiles");
            
            // Fields are cleared before parsing so that values from the other SKU never survive
            // when an entry is absent.
            installDir = string.Empty;
            formsPath = string.Empty;
            isFreeStates = false;
            isFreeStatesDeluxe = false;
            isFreeStatesPremier = false;
            isFreeStatesHomeAndBusiness = false;
            purchaseProductTitle = string.Empty;
            productChannel = string.Empty;
            purchasedSKU = string.Empty;
            // The backing field is set directly, so no change notification is raised for the
            // cleared selection.
            selectedInstalledState = null;

            foreach (XmlNode iniFile in iniFileNode)
            {
                if (iniFile.Attributes["name"].Value.Equals("perwin.ini"))
                {
                    foreach (XmlNode fileEntry in iniFile.SelectNodes("FileEntry"))
                    {
                        // If both keys appear more than once, the last entry wins.
                        if (fileEntry["Key"].InnerText.Equals("InstDir"))
                        {
                            installDir = fileEntry["Value"].InnerText;
                        }
                        if (fileEntry["Key"].InnerText.Equals("FormPath1"))
                        {
                            formsPath = fileEntry["Value"].InnerText;
                        }
                    }
                }
            }


            installedStates = EntitlementUtility.GetEntitlementInstalledItems("tt_state", IsBizSKU);
            installedUpgrades = EntitlementUtility.GetEntitlementInstalledItems("tt_upgrade", IsBizSKU);

            // purchasedSKU is always empty at this point, so the result depends on the installed
            // upgrades alone.
            currentSKU = EntitlementUtility.GetCurrentSKU(purchasedSKU, installedUpgrades);

            NotifyProductDetails();

        }
        public string Title
        {
            get
            {
                return "TurboTax 2024 - Clean States";
            }
        }

        public string Header
        {
            get
            {
                return "Uninstall and Removal of all TY24 States";
            }
        }

        public MainViewModel()
        {
            Logger.Instance.Info("MainViewModel - Initialized");
            RefreshProductDetails();
        }

        public string PurchaseProductName
        {
            get
            {
                return purchaseProductName;
            }
        }

        public ObservableCollection<FormsetInfo> FormsetInfoList
        {
            get
            {
                return formsetInfoList;
            }
            set
            {
                formsetInfoList = value;
                OnPropertyChanged("FormsetInfoList");
            }
        }

        FormsetInfo selectedFormsetInfo;
        public FormsetInfo SelectedFormsetInfo
        {
            get
            {
                return selectedFormsetInfo;
            }
            set
            {
                selectedFormsetInfo = value;
                OnPropertyChanged("SelectedFormsetInfo");

            }
        }

        public string PurchaseProductTitle
        {
            get
            {
                return purchaseProductTitle;
            }
        }

        public string CurrentProductTitle
        {
            get
            {

                // Empty before any upgrade is found. Business always shows as Business whatever
                // the upgrade is, and HomeAndBusiness is shown with spaces.
                if (string.IsNullOrWhiteSpace(currentSKU))
                {
                    return string.Empty;
                }

                return "TurboTax " + (IsBizSKU ? "Business" : (currentSKU.Equals("HomeAndBusiness") ? "Home and Business" : currentSKU)) + " 2024";
            }
        }

        public string InstallDir
        {
            get
            {
                return installDir;
            }
        }

        public string FormsPath
        {
            get
            {
                return formsPath;
            }
        }

        /// <summary>
        /// Returns Yes if the general free flag is set, or if the flag for the matching tier is
        /// set. Tier names are compared in lower case.
        /// </summary>
        public string IsFreeStates
        {
            get
            {
                if (string.IsNullOrWhiteSpace(currentSKU))
                {
                    return "No";
                }

                var isFree = isFreeStates ? "Yes" : "No";

                if (currentSKU.ToLower().Equals("homeandbusiness") && isFreeStatesHomeAndBusiness)
                {
                    isFree = "Yes";
                }

                if (currentSKU.ToLower().Equals("premier") && isFreeStatesPremier)
                {
                    isFree = "Yes";
                }

                if (currentSKU.ToLower().Equals("deluxe") && isFreeStatesDeluxe)
                {
                    isFree = "Yes";
                }
                return isFree;
            }
        }
        public string ProductChannel
        {
            get
            {
                return productChannel;
            }
        }
        public ObservableCollection<IEntitlementInstalledItem> InstalledStates
        {
            get
            {
                return installedStates;
            }
        }
        public ObservableCollection<IEntitlementInstalledItem> InstalledUpgrades
        {
            get
            {
                return installedUpgrades;
            }
        }

        InstalledState selectedInstalledState;
        public InstalledState SelectedInstalledState
        {
            get
            {
                return selectedInstalledState;
            }
            set
            {
                selectedInstalledState = value;
                OnPropertyChanged("SelectedInstalledState");
            }
        }


        /// <summary>
        /// No notification is raised here. The paired IsBizSKU setter is what refreshes, because
        /// WPF also sets it when the other radio button is unchecked.
        /// </summary>
        public bool IsPerSKU
        {
            get
            {
                return !isBizSKU;
            }
            set
            {
                isBizSKU = !value;
            }
        }

        public bool IsBizSKU
        {
            get
            {
                return isBizSKU;
            }
            set
            {
                isBizSKU = value;
                // Every assignment reloads everything, even when the value is unchanged.
                RefreshProductDetails();
            }
        }

        private RelayCommand _perStatesRemoveCommand;

        public ICommand PerStatesRemoveCommand
        {
            get
            {
                if (_perStatesRemoveCommand == null)
                {
                    _perStatesRemoveCommand = new RelayCommand(
                        () => this.ExecutePerStatesRemoveCommand(),
                        () => this.CanExecutePerStatesRemoveCommand());
                }
                return _perStatesRemoveCommand;
            }
        }

        private bool _isPerStatesRemoveEnabled;
        public bool IsPerStatesRemoveEnabled
        {
            get
            {
                return _isPerStatesRemoveEnabled;
            }
            set
            {
                _isPerStatesRemoveEnabled = value;
                OnPropertyChanged("IsPerStatesRemoveEnabled");
            }
        }

        /// <summary>
        /// The button stays disabled while the user is asked and msiexec runs, and is enabled again
        /// on both Yes and No. An exception skips that re-enable, but the next refresh restores it.
        /// </summary>
        private void ExecutePerStatesRemoveCommand()
        {

            Logger.Instance.Info("MainViewModel:ExecutePerStatesRemoveCommand() : Perform States Removal");
            try
            {

                // If TurboTax is running, the error is shown inside IsProcessOpen and nothing is
                // changed.
                if (!IsProcessOpen("TurboTax"))
                {
                    IsPerStatesRemoveEnabled = false;

                    if (StatesRemoveConfirmEvent != null && StatesRemoveConfirmEvent("Are you sure you want to uninstall ALL the States?"))
                    {

                        NotifyPerStatesRemoveProgressEvent(true);

                        // Goes through every state GUID for the SKU, installed or not, one at a
                        // time; each one blocks until msiexec exits.
                        foreach (KeyValuePair<string, string> GUID in StateGUIDs)
                        {
                            ClearStateFromRegistry(GUID);
                        }

                        NotifyPerStatesRemoveProgressEvent(false);
                    }

                    IsPerStatesRemoveEnabled = true;
                }

            }
            catch (Exception e)
            {
                Logger.Instance.Error("MainViewModel:ExecutePerStatesRemoveCommand() - " + e.Message);
            }
        }

        /// <summary>
        /// Runs msiexec with /x to uninstall the product GUID silently through /qn. The exit code
        /// is not read, so "Removed" is logged even when the uninstall fails.
        /// </summary>
        static private void ClearStateFromRegistry(KeyValuePair<string, string> GUID)
        {
            Logger.Instance.Info("MainViewModel:ClearStateFromRegistry() - Clean " + GUID.Key + " State");
            Process process = new Process();
            {
                process.StartInfo.FileName = "msiexec.exe";
                process.StartInfo.Arguments = "/x {" + GUID.Value + "} /qn";
            }
            process.Start();
            process.WaitForExit();
            Logger.Instance.Info("MainViewModel:ClearStateFromRegistry() - Removed  " + GUID.Key + " State");
        }

        private bool CanExecutePerStatesRemoveCommand()
        {
            return true;
        }


        private RelayCommand _repairStateCommand;

        public ICommand RepairStateCommand
        {
            get
            {
                if (_repairStateCommand == null)
                {
                    _repairStateCommand = new RelayCommand(
                        () => this.ExecuteRepairStateCommand(),
                        () => this.CanExecuteRepairStateCommand());
                }
                return _repairStateCommand;
            }
        }

        private void ExecuteRepairStateCommand()
        {
            // SelectedInstalledState is non-null here only because CanExecute requires it; calling
            // this directly with no selection throws.
            if (StatesRemoveConfirmEvent != null && StatesRemoveConfirmEvent("Are you sure you want to repair " + SelectedInstalledState.State + " State?"))
            {

                // Matches the installed state to a formset by MCT code, ignoring case. With no
                // match, nothing is written.
                var formInfo = FormsetInfoList.FirstOrDefault(o => o.MCT != null && o.MCT.ToUpper().Equals(SelectedInstalledState.State.ToUpper()));
                if (formInfo != null)
                {
                    EntitlementUtility.EncryptAndSavePersonalEntitlementFile(formInfo.MCT, formInfo.FormsetId, IsBizSKU);
                    // Reloads so that the repaired entitlement and its error flag show at once.
                    RefreshProductDetails();
                }
            }

        }
        private bool CanExecuteRepairStateCommand()
        {
            // Only entries flagged in error can be repaired.
            return SelectedInstalledState != null && SelectedInstalledState.IsError == true;
        }

        private void NotifyPerStatesRemoveProgressEvent(bool isStarted)
        {
            if (isStarted)
            {
                Logger.Instance.Info("MainViewModel:NotifyPerStatesRemoveProgressEvent() - State remove start");
                if (this.StatesRemoveStartEvent != null)
                {
                    this.StatesRemoveStartEvent();
                }
            }
            else
            {
                Logger.Instance.Info("MainViewModel:NotifyPerStatesRemoveProgressEvent() - State remove end");
                if (this.StatesRemoveEndEvent != null)
                {
                    this.StatesRemoveEndEvent();
                }
            }
        }

        private ICommand myRemoveSingleState;
        public ICommand RemoveSingleState
        {
            get
            {
                if (myRemoveSingleState == null)
                {
                    // There is no can-execute check, so a null combo selection reaches the handler
                    // and throws inside the try, which only logs.
                    myRemoveSingleState = new RelayCommand<FormsetInfo>(o => ExecuteSingleStatesRemoveCommand(o));
                }
                return myRemoveSingleState;
            }
        }

        private void ExecuteSingleStatesRemoveCommand(FormsetInfo formsetInfo)
        {
            Logger.Instance.Info("MainViewModel:ExecuteSingleStatesRemoveCommand() - Perform " + formsetInfo + " Removal");
            try
            {

                if (!IsProcessOpen("TurboTax"))
                {
                    // The installer map key is built from the state's MCT code. For example, an
                    // MCT of "CA" gives "wcaper" for Personal or "wcabpm" for Business.
                    var guidKey = IsBizSKU ? ("w" + formsetInfo.MCT.ToLower() + "bpm") : ("w" + formsetInfo.MCT.ToLower() + "per");

                    // A state with no GUID in the map is skipped without a prompt or any message.
                    if (StateGUIDs.ContainsKey(guidKey) && StatesRemoveConfirmEvent != null && StatesRemoveConfirmEvent("Are you sure you want to uninstall " + formsetInfo.DisplayName + " State?"))
                    {

                        KeyValuePair<string, string> GUID = new KeyValuePair<string, string>(guidKey, StateGUIDs[guidKey]);

                        NotifyPerStatesRemoveProgressEvent(true);
                        ClearStateFromRegistry(GUID);
                        NotifyPerStatesRemoveProgressEvent(false);
                    }

                }
            }
            catch (Exception e)
            {
                Logger.Instance.Error("MainViewModel:ExecuteSingleStatesRemoveCommand() - " + e.Message);
            }
        }

        /// <summary>
        /// Matches the exact, case-sensitive process name without the .exe suffix. A failure while
        /// enumerating is logged and counts as not running.
        /// </summary>
        private bool IsProcessOpen(string name)
        {
            Logger.Instance.Info("MainViewModel:IsProcessOpen() - Check for TurboTax Process");
            try
            {
                foreach (Process process in Process.GetProcesses())
                {
                    if (process.ProcessName.Equals(name))
                    {
                        Logger.Instance.Info("MainViewModel:IsProcessOpen() - TurboTax is running");
                        if (StatesRemoveErrorEvent != null)
                        {
                            StatesRemoveErrorEvent("Please Close All TurboTax and try again!");
                        }
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Error("MainViewModel:IsProcessOpen() - " + e.Message);
            }

            return false;
        }

        private XmlDocument GetProductConfiguration(string filePath)
        {
            XmlDocument productConfigurationXMLDoc = new XmlDocument();
            // Resolvers are cleared on both the document and the reader, so external entities and
            // DTDs are not fetched while loading.
            productConfigurationXMLDoc.XmlResolver = null;
            using (XmlTextReader productConfigurationReader = new XmlTextReader(filePath))
            {
                productConfigurationReader.XmlResolver = null;
                productConfigurationXMLDoc.Load(productConfigurationReader);
            }

            return productConfigurationXMLDoc;
        }

        /// <summary>
        /// Raises every bound property in one go, because the refresh writes backing fields
        /// directly.
        /// </summary>
        private void NotifyProductDetails()
        {
            this.OnPropertyChanged("PurchaseProductName");
            this.OnPropertyChanged("PurchaseProductTitle");
            this.OnPropertyChanged("CurrentProductTitle");
            this.OnPropertyChanged("InstallDir");
            this.OnPropertyChanged("FormsPath");
            this.OnPropertyChanged("ProductChannel");
            this.OnPropertyChanged("IsFreeStates");

            this.OnPropertyChanged("InstalledStates");
            this.OnPropertyChanged("InstalledUpgrades");

            this.OnPropertyChanged("FormsetInfoList");

            this.OnPropertyChanged("SelectedFormsetInfo");

        }
    }
}
