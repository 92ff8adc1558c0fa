/*
 * Describes a view bound to an IDocument and a ViewTemplate, optionally under a parent view. It
 * can be shown modally or nonmodally, at a position or with an owner, and it can be moved,
 * centered, hidden, focused or flashed. It receives notifications through Notify, and it exposes
 * its bounds and a ViewDialogResult.
 */
using System;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.DocView
{
    public interface IView
    {
        void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent);
        void Destroy(bool closeView);
        void ShowView(ShowViewMode mode);
        void ShowView(ShowViewMode mode, IView owner);
        void ShowView(Int32 x, Int32 y, ShowViewMode mode);
        /// <summary>
        /// The ShowView overloads combine an optional x and y position with an optional owner view;
        /// the mode is always required.
        /// </summary>
        void ShowView(Int32 x, Int32 y, ShowViewMode mode, IView owner);
        void MoveView(int x, int y);
        void CenterView(IView viewToCenterOn);
        void HideView();
        void PrimaryViewActivated();
        void FocusView();
        void FlashView(uint count);
        /// <summary>
        /// QueueModalViewNotification and SendNotify take the same sender, message and parameters,
        /// while RaiseNotify takes an INotification that is already built.
        /// </summary>
        void QueueModalViewNotification(IDocument sender, NotificationMessage message, object[] parameters);
        void SendNotify(IDocument sender, NotificationMessage message, object[] parameters);
        void RaiseNotify(INotification notification);
        event DocViewNotificationEvent Notify;
        string ViewName { get; set; }
        string DisplayName { get; set; }
        IDocument Document { get; }
        ViewTemplate Template { get; }
        IView ViewParent { get; }
        int Top { get; }
        int Left { get; }
        int Width { get; }
        int Height { get; }
        /// <summary>
        /// Destroyed has a setter as well as a getter, so code outside the view can change it.
        /// </summary>
        bool Destroyed { get; set; }
        ViewDialogResult ViewDialogResult { get; }
    }
}
