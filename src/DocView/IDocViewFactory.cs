/*
 * Declares the factory that registers document and view classes by name, then creates, finds,
 * shows and destroys their instances. It raises events when documents are created, destroyed or
 * updated, and when views are created or destroyed. Documents hang off a settable Root, and each
 * is created under a parent document. Views are created for a document and, optionally, a parent
 * view.
 */
using System;

namespace Dratavia.BRABEVIO.DocView
{
    public interface IDocViewFactory
    {
        void Destroy();

        // Document management
        DocumentTemplate AddDocumentTemplate(string docClassName, Type docClassType);
        DocumentTemplate GetDocumentTemplate(string docClassName);
        IDocument Root { get; set; }
        /// <summary>
        /// CreateDocument takes a registered class name and a parent IDocument; DestroyDocument and
        /// FindDocument work on single documents.
        /// </summary>
        IDocument CreateDocument(string docClassName, IDocument parent);
        void DestroyDocument(IDocument document);
        IDocument FindDocument(string docName);
        event DocumentCreatedEvent DocumentCreated;
        event DocumentDestroyedEvent DocumentDestroyed;
        event DocumentUpdatedEvent DocumentUpdated;

        // View management
        ViewTemplate AddViewTemplate(string viewClassName, Type viewClassType, string docClassName);
        /// <summary>
        /// This overload adds ViewTemplateFlags such as DefaultView or SubView; the other
        /// AddViewTemplate overload has no flags parameter.
        /// </summary>
        ViewTemplate AddViewTemplate(string viewClassName, Type viewClassType, string docClassName, ViewTemplateFlags flags);
        IView CreateView(string viewClassName, IDocument document, IView parent);
        IView FindView(string viewName);
        /// <summary>
        /// FindView can look up a view by its view name, or by a view class name together with a
        /// document.
        /// </summary>
        IView FindView(string viewClassName, IDocument document);
        /// <summary>
        /// ShowView has eight overloads: by view name or by view class plus document, each with or
        /// without x and y, and with or without a ShowViewMode.
        /// </summary>
        IView ShowView(string viewName);
        IView ShowView(string viewName, Int32 x, Int32 y);
        IView ShowView(string viewClassName, IDocument document);
        IView ShowView(string viewClassName, IDocument document, Int32 x, Int32 y);
        IView ShowView(string viewName, ShowViewMode mode);
        IView ShowView(string viewName, Int32 x, Int32 y, ShowViewMode mode);
        IView ShowView(string viewClassName, IDocument document, ShowViewMode mode);
        IView ShowView(string viewClassName, IDocument document, Int32 x, Int32 y, ShowViewMode mode);
        void DestroyView(string viewName);
        event ViewCreatedEvent ViewCreated;
        event ViewDestroyedEvent ViewDestroyed;
        void PrimaryViewActivated();

        // Utility
        string CreateDocumentKey();
        /// <summary>
        /// Both name builders take a key string, the type CreateDocumentKey returns, together with
        /// a template.
        /// </summary>
        string CreateDocumentName(DocumentTemplate template, String key);
        string CreateViewName(ViewTemplate template, String key);
    }
}
