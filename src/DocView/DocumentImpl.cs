/*
 * Forms a tree of documents, each holding named attributes, a name-keyed set of child documents,
 * and the names of the views showing it. Create must run before the document is used: it takes a
 * key from the factory, derives the name, and links the document into its parent's Children.
 * Notifications are delivered at each document by OnNotify, then the Notify event, then the
 * document's views. They travel only along the sender's ancestor chain and its own subtree.
 */
using System.Collections.Generic;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// Base of the program's documents: a node of the document tree with an attribute store,
    /// children and views. A notification sent from a document reaches its own views, goes up
    /// through its parents and down through its children, each handling it in OnNotify.
    /// </summary>
    public class DocumentImpl : IDocument
    {
        private DocumentTemplate template;
        private IDocument parent;
        protected DocViewFactory factory;
        private string documentName = string.Empty;
        private string key = string.Empty;
        private Dictionary<string, IDocument> children = new Dictionary<string, IDocument>();
        private Dictionary<string, string> views = new Dictionary<string, string>();
        private AttributeStore attributeStore = new AttributeStore();

        public DocumentImpl()
        {
            // DisplayName is held in the attribute store but left out of serialization.
            attributeStore.AddAttribute("DisplayName", string.Empty, AttributeFlag.DoNotSerialize);
        }

        public virtual void Create(DocumentTemplate template, IDocument parent, DocViewFactory factory)
        {
            this.template = template;
            this.parent = parent;
            this.factory = factory;
            key = factory.CreateDocumentKey();
            // For example, template class "Doc" with key "3" gives the name "Doc3".
            documentName = factory.CreateDocumentName(template, key);
            if (parent != null)
            {
                // The parent's Children is keyed by this name, the same key the factory uses.
                parent.Children[documentName] = this;
            }
        }

        public virtual void Destroy()
        {
        }

        public event DocViewNotificationEvent Notify;

        public virtual void SendNotify(NotificationMessage message, object[] parameters)
        {
            INotification notification = new DocViewNotification(this, message, parameters);
            Deliver(notification);
            if (parent != null)
            {
                parent.ChildNotification(notification);
            }
            // For example, if B and C are children of A and B sends, then B, A and A's ancestors,
            // and B's descendants are reached, but C is not, because ChildNotification only
            // climbs.
            PassDown(notification);
        }

        public virtual void ParentNotification(INotification notification)
        {
            Deliver(notification);
            // Reaches this document and then its whole subtree below it.
            PassDown(notification);
        }

        public virtual void ChildNotification(INotification notification)
        {
            Deliver(notification);
            if (parent != null)
            {
                parent.ChildNotification(notification);
            }
        }

        /// <summary>
        /// Handles a notification that reached this document; the base does nothing.
        /// </summary>
        protected virtual void OnNotify(INotification notification)
        {
        }

        private void Deliver(INotification notification)
        {
            OnNotify(notification);
            if (Notify != null) Notify(notification);
            // Before Create has run there is no factory, so only OnNotify and the Notify event see
            // the notification.
            if (factory == null)
                return;
            // A copy of the names, because a view's handler may destroy views; a name whose view
            // is already gone finds null and is skipped.
            foreach (string viewName in new List<string>(views.Keys))
            {
                IView view = factory.FindView(viewName);
                if (view != null)
                {
                    // Views receive the original sender, not the document that relays the
                    // notification.
                    view.SendNotify(notification.Sender, notification.Message, notification.Parameters);
                }
            }
        }

        private void PassDown(INotification notification)
        {
            foreach (IDocument child in new List<IDocument>(children.Values))
            {
                child.ParentNotification(notification);
            }
        }

        public string DocumentName
        {
            get { return documentName; }
            set { documentName = value; }
        }

        public string DisplayName
        {
            get { return (string)attributeStore.GetValue("DisplayName"); }
            set { attributeStore.SetValue("DisplayName", value); }
        }

        public string Key
        {
            get { return key; }
        }

        public DocumentTemplate Template
        {
            get { return template; }
        }

        public IDocument Parent
        {
            get { return parent; }
        }

        public Dictionary<string, IDocument> Children
        {
            get { return children; }
        }

        public Dictionary<string, string> Views
        {
            get { return views; }
        }

        public IAttributeStore AttributeStore
        {
            get { return attributeStore; }
        }

        public virtual long Length
        {
            get { return 0; }
        }

        public virtual bool IsDirty
        {
            // Dirtiness is that of the attribute store, so changing any attribute marks the
            // document dirty.
            get { return attributeStore.IsDirty; }
            set { attributeStore.IsDirty = value; }
        }

        public virtual bool IsVersionValid
        {
            get { return true; }
        }
    }
}
