/*
 * Carries one message from a sending document together with a parameter array whose meaning
 * depends on the message; the constructor turns a null array into the shared empty one.
 */
using System;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// One notification passed between documents and views.
    /// </summary>
    public class DocViewNotification : INotification
    {
        /// <summary>
        /// Shared empty parameter array for messages that carry no parameters.
        /// </summary>
        public static readonly object[] EmptyParameters = new object[0];

        private IDocument sender;
        private NotificationMessage message;
        private object[] parameters;

        public DocViewNotification(IDocument sender, NotificationMessage message, object[] parameters)
        {
            this.sender = sender;
            this.message = message;
            // A null array becomes the shared zero-length EmptyParameters, so handlers can read
            // Parameters.Length without a null check.
            this.parameters = parameters ?? EmptyParameters;
        }

        public IDocument Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        public NotificationMessage Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Unlike the constructor, this setter stores a null array as given.
        /// </summary>
        public Object[] Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
    }
}
