using System.Collections.Generic;
using JaldeBex.Utility;

namespace JaldeBex.ViewModel.Repository
{
    /// <summary>
    /// Loads the Business product GUIDs (false) and per-state GUIDs (true) once, at construction. A
    /// duplicate key from the helper throws.
    /// </summary>
    class BusinessGUIDs
    {
        private Dictionary<string, string> productGUIDs;

        private Dictionary<string, string> stateGUIDs;

        public BusinessGUIDs()
        {
            Logger.Instance.Info("BusinessGUIDs");
            ProductGuidsHelper productGuidsHelper = new ProductGuidsHelper();

            productGUIDs = new Dictionary<string, string>();
            foreach(var item in productGuidsHelper.GetBizProductGuids(false))
            {
                productGUIDs.Add(item.Key, item.Value);
            }

            stateGUIDs = new Dictionary<string, string>();
            foreach (var item in productGuidsHelper.GetBizProductGuids(true))
            {
                stateGUIDs.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key.
        /// </summary>
        public string GetGUIDs(string key)
        {
            Logger.Instance.Info("BusinessGUIDs:GetGUIDs() - " + key);
            return productGUIDs[key];
        }
        /// <summary>
        /// Returns the live dictionary, so any change a caller makes is seen by every later user.
        /// </summary>
        public Dictionary<string, string> GetStateGUIDs()
        {
            Logger.Instance.Info("BusinessGUIDs:GetStateGUIDs()");
            return stateGUIDs;
        }
        public Dictionary<string, string> GetProductGUIDs()
        {
            Logger.Instance.Info("BusinessGUIDs:GetProductGUIDs()");
            return productGUIDs;
        }
    }
}
