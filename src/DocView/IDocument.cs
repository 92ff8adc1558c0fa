/*
 * Describes a document in a parent-child tree that holds an attribute store, named child documents
 * and view references. It exchanges INotification objects with its parent and children and with
 * subscribers to Notify.
 */
using System.Collections.Generic;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.DocView
{
    public interface IDocument
    {
        void Create(DocumentTemplate template, IDocument parent, DocViewFactory factory);
        void Destroy();
        event DocViewNotificationEvent Notify;
        void SendNotify(NotificationMessage message, object[] parameters);
        void ParentNotification(INotification notification);
        void ChildNotification(INotification notification);
        string DocumentName { get; set; }
        string DisplayName { get; set; }
        string Key { get; }
        DocumentTemplate Template { get; }
        IDocument Parent { get; }
        /// <summary>
        /// Children maps strings to IDocument instances, while Views maps strings to strings, so
        /// views are held as strings rather than IView instances.
        /// </summary>
        Dictionary<string, IDocument> Children { get; }
        Dictionary<string, string> Views { get; }
        IAttributeStore AttributeStore { get; }
        long Length { get; }
        bool IsDirty { get; set;}
        bool IsVersionValid { get; }
    }
}
