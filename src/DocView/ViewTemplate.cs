/*
 * Holds the four values of one view registration, set once by the constructor and read-only after:
 * the view class's name, its type, the owning document template and its flags. AppView opens a
 * document's default view by passing the ViewClassName of that document's template to the
 * factory's ShowView.
 */
using System;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// Registers a view class by name for one document class.
    /// </summary>
    public class ViewTemplate
    {
        private string viewClassName;
        private Type viewClassType;
        private DocumentTemplate documentTemplate;
        private ViewTemplateFlags flags;

        public ViewTemplate(string viewClassName, Type viewClassType, DocumentTemplate documentTemplate, ViewTemplateFlags flags)
        {
            this.viewClassName = viewClassName;
            this.viewClassType = viewClassType;
            this.documentTemplate = documentTemplate;
            this.flags = flags;
        }

        public string ViewClassName
        {
            get { return viewClassName; }
        }

        public Type ViewClassType
        {
            get { return viewClassType; }
        }

        public DocumentTemplate DocumentTemplate
        {
            get { return documentTemplate; }
        }

        public ViewTemplateFlags Flags
        {
            get { return flags; }
        }
    }
}
