using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using JaldeBex.Model;
using JaldeBex.Model.Interface;

namespace JaldeBex.Utility
{
    /// <summary>
    /// Reads and writes what the installed product keeps under the ProgramData folder, in a
    /// folder named by its braced product GUID.
    /// </summary>
    public static class EntitlementUtility
    {
        private static readonly string[] skuRanking = { "Deluxe", "Premier", "HomeAndBusiness" };

        private static string GetProductFolder(string applicationName)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), applicationName);
        }

        private static string GetEntitlementFolder(bool isBiz)
        {
            ProductGuidsHelper productGuidsHelper = new ProductGuidsHelper();
            string productGuid = isBiz ? productGuidsHelper.GetBizProductGuids(false)["WinBizRelease"]
                : productGuidsHelper.GetPersonalProductGuids(false)["WinPerRelease"];
            return Path.Combine(GetProductFolder("{" + productGuid + "}"), "Entitlement");
        }

        /// <summary>
        /// The product's ProductConfiguration.xml, or an empty string when the product is not
        /// installed.
        /// </summary>
        public static string GetInstallConfigFilePath(string applicationName)
        {
            string path = Path.Combine(GetProductFolder(applicationName), "ProductConfiguration.xml");
            return File.Exists(path) ? path : string.Empty;
        }

        /// <summary>
        /// One item for each type_name.xml entitlement file, named after the file. A file that
        /// does not load as XML or is not in the encrypted form is in error.
        /// </summary>
        public static ObservableCollection<IEntitlementInstalledItem> GetEntitlementInstalledItems(string type, bool isBiz)
        {
            ObservableCollection<IEntitlementInstalledItem> items = new ObservableCollection<IEntitlementInstalledItem>();
            string folder = GetEntitlementFolder(isBiz);
            if (!Directory.Exists(folder))
            {
                return items;
            }

            foreach (string file in Directory.GetFiles(folder, type + "_*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(file).Substring(type.Length + 1);
                bool isError;
                try
                {
                    XmlDocument entitlement = new XmlDocument();
                    entitlement.XmlResolver = null;
                    entitlement.Load(file);
                    isError = !Encoder.IsEncrypted(entitlement);
                }
                catch (XmlException)
                {
                    isError = true;
                }

                if (type == "tt_upgrade")
                {
                    items.Add(new InstalledUpgrade(name, isError));
                }
                else
                {
                    items.Add(new InstalledState(name, isError));
                }
            }
            return items;
        }

        /// <summary>
        /// The purchased SKU when there is one, else the highest upgrade not in error, or an empty
        /// string when there is none.
        /// </summary>
        public static string GetCurrentSKU(string purchasedSKU, ObservableCollection<IEntitlementInstalledItem> upgrades)
        {
            if (!string.IsNullOrWhiteSpace(purchasedSKU))
            {
                return purchasedSKU;
            }

            int rank = upgrades.Where(o => !o.IsError).Select(o => Array.IndexOf(skuRanking, o.Name)).DefaultIfEmpty(-1).Max();
            return rank < 0 ? string.Empty : skuRanking[rank];
        }

        /// <summary>
        /// Writes the state's entitlement file again, in the encrypted form.
        /// </summary>
        public static void EncryptAndSavePersonalEntitlementFile(string mct, string formsetId, bool isBiz)
        {
            XmlDocument entitlement = new XmlDocument();
            XmlElement root = entitlement.CreateElement("Entitlement");
            root.SetAttribute("type", "tt_state");
            root.SetAttribute("name", mct);
            root.SetAttribute("formsetId", formsetId);
            entitlement.AppendChild(root);

            string folder = GetEntitlementFolder(isBiz);
            Directory.CreateDirectory(folder);
            new Encoder(Encoder.DefaultKey).EncryptToXmlDocument(entitlement).Save(Path.Combine(folder, "tt_state_" + mct + ".xml"));
        }
    }
}
