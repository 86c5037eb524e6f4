/*
 * Holds one HubRev3 per instance ID in a static table that both focuser slots share.
 */
using System.Collections.Generic;
using TorriTor;
using CrossCOM.Utilities;

namespace CrossCOM.FocusLynx
{
    static class StaticHubController
    {
        static StaticHubController()
        {
            FocusLynxHubs = new KeyedList<int, HubRev3>();
        }

        internal static KeyedList<int, HubRev3> FocusLynxHubs { get; }

        internal static void AddHubIfNeeded(int instanceID)
        {
            // Repeated calls for one ID keep the first hub, each with its own settings and logger.
            if (!FocusLynxHubs.ContainsKey(instanceID))
            {
                FocusLynxHubs.Add(new KeyValuePair<int, HubRev3>(instanceID, new HubRev3(instanceID, new InstancedSettings(instanceID), new Jalrobex.EventLoggerInstance())));
            }
        }
    }
}
