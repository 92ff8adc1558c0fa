using System;
using System.Collections.Generic;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A project is a document which contains references to all other documents in the application.
    /// It also includes definitions for logical devices.
    /// </summary>
    public class Project : DocumentImpl
    {
        /// <summary>
        /// Starts as true, so a project counts as aborted until loading code clears it.
        /// </summary>
        bool loadAborted = true;

        /// <summary>
        /// Every child in DeviceChains must be a DeviceChain; any other document type makes the
        /// cast yield null and the call throw.
        /// </summary>
        public void StartAllTransports(bool start)
        {
            foreach (IDocument doc in DeviceChains.Values)
            {
                DeviceChain dc = doc as DeviceChain;
                dc.StartTransports(start);
            }
        }

        public bool NeedsAFileName
        { // instead of each calling GetValue("FullPath")
            // An empty FullPath, the value set in the constructor, means the project has never
            // been saved or loaded from a file.
            get { return (string)(AttributeStore.GetValue("FullPath")) == String.Empty; }
        }

        public Project()
        {
            AttributeStore.AddAttribute("FullPath", string.Empty, AttributeFlag.DoNotSerialize);

            // Both versions start as the running product version; loading a project replaces them
            // with the stored values.
            version = new Version(System.Windows.Forms.Application.ProductVersion);
            createdInVersion = new Version(System.Windows.Forms.Application.ProductVersion);
        }

        public bool LoadAborted
        {
            get { return loadAborted; }
            set { loadAborted = value; }
        }

        public bool SaveCanceled
        {
            get { return saveCanceled; }
            set { saveCanceled = value; }
        }

        bool saveCanceled;

        /// <summary>
        /// Projects saved by a product older than Application.MinValidProjectVersion are rejected;
        /// equal versions pass, since CompareTo returns zero.
        /// </summary>
        public override bool IsVersionValid
        {
            get
            {
                Version minVersion = new Version(Application.MinValidProjectVersion);
                return (version.CompareTo(minVersion) >= 0);
            }
        }

        public Dictionary<string, IDocument> DeviceChains
        {
            get { return Children; }
        }

        /// <summary>
        /// The version of the product that saved the project.
        /// </summary>
        public string Version
        {
            get { return version.ToString(); }
            set { version = new Version(value); }
        }

        public string CreatedInVersion
        {
            get { return createdInVersion.ToString(); }
            set { createdInVersion = new Version(value); }
        }

        private Version version;
        private Version createdInVersion;
    }
}
