using System;
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Manages a list of files that have been used by the user recently so that the list can be 
    /// stored to persistent storage and updated.
    /// </summary>
    public class MostRecentlyUsedFileManager
    {
        /// <summary>
        /// Constructs the list and initializes it by reading from the persistent storage.
        /// </summary>
        /// <param name="registryPath"></param>
        public MostRecentlyUsedFileManager(string registryPath)
        {
            this.registryPath = registryPath;
            // The capacity is only a starting size; the list is kept at most maxEntries long by
            // AddEntry.
            entries = new List<string>(maxEntries);
            LoadEntries();
        }

        /// <summary>
        /// Adds or updates an entry in the most recently used file list.
        /// </summary>
        /// <param name="path">Full path of the file.</param>
        public void AddEntry(string path)
        {
            // Matching is an exact, case-sensitive string comparison, so the same file spelled
            // with different casing is kept as two entries.
            int existingIndex = entries.FindIndex(
                delegate(string candidate)
                {
                    return candidate == path;
                });

            if (existingIndex >= 0)
            {
                entries.RemoveAt(existingIndex);
            }

            // Moving the path to index 0 keeps the list ordered from most to least recently used,
            // without duplicates.
            entries.Insert(0, path);

            // At most one item is added per call, so dropping the single entry past the limit
            // keeps the count at maxEntries; the oldest file falls off.
            if (entries.Count > maxEntries)
            {
                entries.RemoveAt(maxEntries);
            }
        }

        /// <summary>
        /// Saves the most recently used file list to persistent storage.
        /// </summary>
        public void SaveEntries()
        {
            Util.RegistryPersistence registryPersistence = new Dratavia.BRABEVIO.Util.RegistryPersistence(registryPath);

            // Values are written as MRUEntry0 upward, index 0 being the newest; slots beyond the
            // current count are not written.
            for (int i = 0; i < maxEntries; i++)
            {
                if (i < entries.Count)
                {
                    registryPersistence.AddSetting(
                        string.Format("{0}{1}", registryValueNameBase, i), entries[i]);
                }
            }
            
            registryPersistence.SaveSettings();
        }

        /// <summary>
        /// A list of files that were recently opened that can be consumed by client code.
        /// </summary>
        public string[] Entries 
        {
            get
            {
                // A copy is returned so callers cannot change the internal list.
                return entries.ToArray();
            }
        }

        private void LoadEntries()
        {
            Util.RegistryPersistence registryPersistence = new Dratavia.BRABEVIO.Util.RegistryPersistence(registryPath);
            registryPersistence.ReadSettings();

            for (int i = 0; i < maxEntries; i++)
            {
                string entry = registryPersistence.GetSetting(string.Format("{0}{1}", registryValueNameBase, i));
                // Empty or missing values are skipped, so later entries close the gap.
                if (entry != null && entry != string.Empty)
                {
                    entries.Add(entry);
                }
            }
        }

        private int maxEntries = 6;
        private static readonly string registryValueNameBase = "MRUEntry";
        private List<string> entries;
        private string registryPath;        
    }
}
