using System;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// Registers a document class by name; the factory creates documents from it.
    /// </summary>
    public class DocumentTemplate
    {
        private string docClassName;
        private Type docClassType;
        private ViewTemplate defaultViewTemplate;

        public DocumentTemplate(string docClassName, Type docClassType)
        {
            this.docClassName = docClassName;
            this.docClassType = docClassType;
        }

        public string DocClassName
        {
            get { return docClassName; }
        }

        public Type DocClassType
        {
            get { return docClassType; }
        }

        /// <summary>
        /// The view template registered with the DefaultView flag for this document class.
        /// </summary>
        public ViewTemplate DefaultViewTemplate
        {
            get { return defaultViewTemplate; }
            set { defaultViewTemplate = value; }
        }
    }
}
