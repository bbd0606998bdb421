using System.Collections.Generic;
using JaldeBex.Utility;

namespace JaldeBex.ViewModel.Repository
{
    /// <summary>
    /// Loads the Personal product GUIDs (false) and per-state GUIDs (true) once, at construction. A
    /// duplicate key from the helper throws.
    /// </summary>
    class PersonalGUIDs
    {
        private Dictionary<string, string> productGUIDs;

        private Dictionary<string, string> stateGUIDs;


        public PersonalGUIDs()
        {
            Logger.Instance.Info("PersonalGUIDs");
            ProductGuidsHelper productGuidsHelper = new ProductGuidsHelper();

            productGUIDs = new Dictionary<string, string>();
            foreach (var item in productGuidsHelper.GetPersonalProductGuids(false))
            {
                productGUIDs.Add(item.Key, item.Value);
            }

            stateGUIDs = new Dictionary<string, string>();
            foreach (var item in productGuidsHelper.GetPersonalProductGuids(true))
            {
                stateGUIDs.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key.
        /// </summary>
        public string GetGUIDs(string key)
        { 
            Logger.Instance.Info("PersonalGUIDs:GetGUIDs() - " + key);
            return productGUIDs[key];
        }
        public Dictionary<string, string> GetProductGUIDs()
        {
            Logger.Instance.Info("PersonalGUIDs:GetProductGUIDs()");
            return productGUIDs;
        }

        /// <summary>
        /// Returns the live dictionary, so any change a caller makes is seen by every later user.
        /// </summary>
        public Dictionary<string,string> GetStateGUIDs()
        {
            Logger.Instance.Info("PersonalGUIDs:GetStateGUIDs()");
            return stateGUIDs;
        }

    }
}
