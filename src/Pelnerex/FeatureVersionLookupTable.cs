/*
 * Answers whether a device version string meets the minimum version recorded for a feature,
 * through one shared table that the private constructor fills when the static instance is created.
 */
using System;
using System.Collections.Generic;
using Dratavia.BRABEVIO;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class FeatureVersionLookupTable
    {
        /// <summary>
        /// Holds the minimum version for each listed feature; a feature not added here is never
        /// reported as supported.
        /// </summary>
        private Dictionary<Feature, string> lookupTable = new Dictionary<Feature, string>();

        private FeatureVersionLookupTable()
        {
            lookupTable.Add(Feature.LastRunPreset, "1.2.0");
            lookupTable.Add(Feature.InterfaceMACLookup, "1.2.0");
            lookupTable.Add(Feature.Events, "1.3.0");
            lookupTable.Add(Feature.SerialControlMode, "1.3.0");
            lookupTable.Add(Feature.PeakMeterHold, "1.3.0");
            lookupTable.Add(Feature.TouchControl, "1.3.3");
            lookupTable.Add(Feature.VoIPInterface, "1.5.0");
            lookupTable.Add(Feature.DeviceOrPluginMatch, "1.5.0");
            lookupTable.Add(Feature.Authentication, "1.6.0");
            lookupTable.Add(Feature.SmartPairing, "1.7.0");
        }

        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly FeatureVersionLookupTable Instance = new FeatureVersionLookupTable();

        public bool VersionSupportsFeature(string version, Feature feature)
        {
            // Drops any suffix from the first dash on, so "1.3.0-beta" is compared as "1.3.0"; a
            // null version throws here.
            int dashIndex = version.IndexOf('-');
            if (dashIndex >= 0)
            {
                version = version.Substring(0, dashIndex);
            }

            // An empty version, including one that began with a dash, returns false.
            if (version != String.Empty && lookupTable.ContainsKey(feature))
            {
                Dratavia.BRABEVIO.Util.VersionStringComparer comparer = new Dratavia.BRABEVIO.Util.VersionStringComparer();
                // A result of zero or more counts as supported, so a version comparing equal to
                // the listed minimum qualifies.
                return comparer.Compare(version, lookupTable[feature]) >= 0;
            }

            return false;
        }
    }
}
