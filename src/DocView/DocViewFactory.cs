/*
 * Keeps the program's registered document and view templates and the live documents and views,
 * each found by its name. A document is built from its template's type. Its own Create gives it a
 * name, and the factory then records it. The first parentless document becomes the root. A view is
 * built the same way, then recorded both here and in its document's Views before its own Create
 * runs. Names are a class name followed by a key from one counter shared by every document and
 * view, so DestroyDocument and DestroyView can tear down whole subtrees by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// Creates, finds and destroys the documents and views of the program from their registered
    /// templates.
    /// </summary>
    public class DocViewFactory : IDocViewFactory
    {
        private static DocViewFactory instance;

        private Dictionary<string, DocumentTemplate> documentTemplates = new Dictionary<string, DocumentTemplate>();
        private List<ViewTemplate> viewTemplates = new List<ViewTemplate>();
        private Dictionary<string, IDocument> documents = new Dictionary<string, IDocument>();
        private Dictionary<string, IView> views = new Dictionary<string, IView>();
        private IDocument root;
        private int nextKey = 1;
        /// <summary>
        /// Owns a control whose handle belongs to the thread that built the factory, so views can
        /// marshal notifications onto that thread before they have handles of their own.
        /// </summary>
        private Control invokeTarget;

        /// <summary>
        /// The one factory of the program, made on first use on the UI thread.
        /// </summary>
        public static DocViewFactory Instance
        {
            get
            {
                // Not locked, so the first access must come from the UI thread; that thread then
                // owns InvokeTarget.
                if (instance == null)
                {
                    instance = new DocViewFactory();
                }
                return instance;
            }
        }

        public DocViewFactory()
        {
            invokeTarget = new Control();
            // Creates the handle now, on the constructing thread, so that InvokeRequired and
            // BeginInvoke on it later refer to this thread.
            invokeTarget.CreateControl();
        }

        /// <summary>
        /// A control made on the UI thread, used to move work from other threads onto it.
        /// </summary>
        public Control InvokeTarget
        {
            get { return invokeTarget; }
        }

        public void Destroy()
        {
            // Iterates over a copy because DestroyView removes each entry from views.
            foreach (IView view in new List<IView>(views.Values))
            {
                DestroyView(view.ViewName);
            }
            if (root != null)
            {
                // Destroying the root also destroys its descendant documents and the views still
                // attached to them.
                DestroyDocument(root);
            }
            documentTemplates.Clear();
            viewTemplates.Clear();
            // Clearing the static field makes the next use of Instance build a fresh factory.
            if (instance == this)
            {
                instance = null;
            }
        }

        #region Documents

        public DocumentTemplate AddDocumentTemplate(string docClassName, Type docClassType)
        {
            DocumentTemplate template = new DocumentTemplate(docClassName, docClassType);
            // Registering a class name again replaces the earlier template.
            documentTemplates[docClassName] = template;
            return template;
        }

        public DocumentTemplate GetDocumentTemplate(string docClassName)
        {
            DocumentTemplate template;
            documentTemplates.TryGetValue(docClassName, out template);
            return template;
        }

        public IDocument Root
        {
            get { return root; }
            set { root = value; }
        }

        public IDocument CreateDocument(string docClassName, IDocument parent)
        {
            DocumentTemplate template = GetDocumentTemplate(docClassName);
            // The class name must have been registered, and its type needs a public parameterless
            // constructor and must implement IDocument.
            IDocument document = (IDocument)Activator.CreateInstance(template.DocClassType);
            document.Create(template, parent, this);
            // Recorded only after Create, because Create is what sets DocumentName; a repeated
            // name would replace the earlier entry.
            documents[document.DocumentName] = document;
            // Only the first parentless document created while no root exists becomes the root;
            // later parentless documents are recorded but are not the root.
            if (parent == null && root == null)
            {
                root = document;
            }
            if (DocumentCreated != null) DocumentCreated(document);
            return document;
        }

        public void DestroyDocument(IDocument document)
        {
            // Children go first, depth first, over a copy, because each child removes itself from
            // this document's Children.
            foreach (IDocument child in new List<IDocument>(document.Children.Values))
            {
                DestroyDocument(child);
            }
            // DestroyView removes each name from document.Views, so the loop walks a copy of the
            // keys.
            foreach (string viewName in new List<string>(document.Views.Keys))
            {
                DestroyView(viewName);
            }
            // The document's own cleanup runs after its children and views are gone, but before it
            // leaves its parent and the registry.
            document.Destroy();
            if (document.Parent != null)
            {
                document.Parent.Children.Remove(document.DocumentName);
            }
            documents.Remove(document.DocumentName);
            if (root == document)
            {
                root = null;
            }
            if (DocumentDestroyed != null) DocumentDestroyed(document);
        }

        public IDocument FindDocument(string docName)
        {
            IDocument document;
            documents.TryGetValue(docName, out document);
            return document;
        }

        public event DocumentCreatedEvent DocumentCreated;
        public event DocumentDestroyedEvent DocumentDestroyed;
        public event DocumentUpdatedEvent DocumentUpdated;

        #endregion

        #region Views

        public ViewTemplate AddViewTemplate(string viewClassName, Type viewClassType, string docClassName)
        {
            return AddViewTemplate(viewClassName, viewClassType, docClassName, ViewTemplateFlags.None);
        }

        public ViewTemplate AddViewTemplate(string viewClassName, Type viewClassType, string docClassName, ViewTemplateFlags flags)
        {
            // The document class has to be registered before any of its view templates.
            DocumentTemplate docTemplate = GetDocumentTemplate(docClassName);
            ViewTemplate template = new ViewTemplate(viewClassName, viewClassType, docTemplate, flags);
            // A list, not a dictionary, so one view class name can be registered for several
            // document classes; GetViewTemplate picks between them.
            viewTemplates.Add(template);
            if ((flags & ViewTemplateFlags.DefaultView) != 0)
            {
                // A later DefaultView registration for the same document class replaces the
                // earlier one.
                docTemplate.DefaultViewTemplate = template;
            }
            return template;
        }

        /// <summary>
        /// The template of a view class for the document's class, or else the first one of that
        /// view class.
        /// </summary>
        private ViewTemplate GetViewTemplate(string viewClassName, IDocument document)
        {
            // For example, with "Edit" registered for DocA and then for DocB, a DocB document gets
            // the second template, while a null or DocC document gets the first.
            ViewTemplate found = null;
            foreach (ViewTemplate template in viewTemplates)
            {
                if (template.ViewClassName == viewClassName)
                {
                    if (document != null && template.DocumentTemplate == document.Template)
                        return template;
                    if (found == null)
                        found = template;
                }
            }
            return found;
        }

        public IView CreateView(string viewClassName, IDocument document, IView parent)
        {
            ViewTemplate template = GetViewTemplate(viewClassName, document);
            IView view = (IView)Activator.CreateInstance(template.ViewClassType);
            // Uses the shared counter, so a view created right after document Doc1 would be named,
            // for example, AppView2.
            view.ViewName = CreateViewName(template, CreateDocumentKey());
            // Recorded before view.Create, so FindView by name already works while the view is
            // setting itself up.
            views[view.ViewName] = view;
            document.Views[view.ViewName] = viewClassName;
            view.Create(document, template, this, parent);
            if (ViewCreated != null) ViewCreated(view);
            return view;
        }

        public IView FindView(string viewName)
        {
            IView view;
            views.TryGetValue(viewName, out view);
            return view;
        }

        public IView FindView(string viewClassName, IDocument document)
        {
            // Linear scan that returns the first match in dictionary order.
            foreach (IView view in views.Values)
            {
                if (view.Template.ViewClassName == viewClassName && view.Document == document)
                    return view;
            }
            return null;
        }

        public IView ShowView(string viewName)
        {
            return ShowView(viewName, ShowViewMode.Nonmodal);
        }

        public IView ShowView(string viewName, Int32 x, Int32 y)
        {
            return ShowView(viewName, x, y, ShowViewMode.Nonmodal);
        }

        public IView ShowView(string viewClassName, IDocument document)
        {
            return ShowView(viewClassName, document, ShowViewMode.Nonmodal);
        }

        public IView ShowView(string viewClassName, IDocument document, Int32 x, Int32 y)
        {
            return ShowView(viewClassName, document, x, y, ShowViewMode.Nonmodal);
        }

        /// <summary>
        /// Works by name only and creates nothing; returns null when the name is unknown.
        /// </summary>
        public IView ShowView(string viewName, ShowViewMode mode)
        {
            IView view = FindView(viewName);
            if (view != null)
                view.ShowView(mode);
            return view;
        }

        public IView ShowView(string viewName, Int32 x, Int32 y, ShowViewMode mode)
        {
            IView view = FindView(viewName);
            if (view != null)
                view.ShowView(x, y, mode);
            return view;
        }

        /// <summary>
        /// Shows the document's view of that class, creating it first when there is none; the
        /// main window is its parent.
        /// </summary>
        public IView ShowView(string viewClassName, IDocument document, ShowViewMode mode)
        {
            IView view = FindOrCreateView(viewClassName, document);
            view.ShowView(mode);
            return view;
        }

        public IView ShowView(string viewClassName, IDocument document, Int32 x, Int32 y, ShowViewMode mode)
        {
            IView view = FindOrCreateView(viewClassName, document);
            view.ShowView(x, y, mode);
            return view;
        }

        private IView FindOrCreateView(string viewClassName, IDocument document)
        {
            IView view = FindView(viewClassName, document);
            if (view == null)
            {
                IView mainView = null;
                // A new view's parent is the root document's default view, when one is registered
                // and exists; otherwise the parent is null. A view that already exists keeps
                // whatever parent it was created with.
                if (root != null && root.Template.DefaultViewTemplate != null)
                    mainView = FindView(root.Template.DefaultViewTemplate.ViewClassName, root);
                view = CreateView(viewClassName, document, mainView);
            }
            return view;
        }

        public void DestroyView(string viewName)
        {
            // An unknown name does nothing, so a second call for the same view, such as from the
            // form's close handler, is harmless.
            IView view = FindView(viewName);
            if (view == null)
                return;
            // Removed from both registries before Destroy runs, so nothing closed during Destroy
            // can find the view again.
            views.Remove(viewName);
            view.Document.Views.Remove(viewName);
            view.Destroy(true);
            if (ViewDestroyed != null) ViewDestroyed(view);
        }

        public event ViewCreatedEvent ViewCreated;
        public event ViewDestroyedEvent ViewDestroyed;

        public void PrimaryViewActivated()
        {
            // A copy, because a view's handler may create or destroy views.
            foreach (IView view in new List<IView>(views.Values))
            {
                view.PrimaryViewActivated();
            }
        }

        #endregion

        #region Utility

        public string CreateDocumentKey()
        {
            // Postfix increment: the first call returns "1" and leaves the counter at 2; the
            // invariant culture keeps the digits plain.
            return (nextKey++).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public string CreateDocumentName(DocumentTemplate template, String key)
        {
            // The class name followed by the key, for example "Doc" and "1" give "Doc1".
            return template.DocClassName + key;
        }

        public string CreateViewName(ViewTemplate template, String key)
        {
            return template.ViewClassName + key;
        }

        #endregion
    }
}
