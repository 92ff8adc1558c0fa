/*
 * Gives each window a document, a template, a name assigned by the factory and a binding
 * collection over the document's attributes. The factory calls Create, then ShowView shows the
 * form modally, inside the main window, or as an ordinary window. Destroy removes the bindings and
 * can close the form. Notifications from any thread are marshalled onto the UI thread through the
 * form's handle, or through the factory's invoke control before the form has one. They are dropped
 * once the view is destroyed. Notifications queued for a modal view are raised at the start of its
 * next ShowView.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// Base of the program's windows: a form bound to one document. Notifications reach OnNotify
    /// on the UI thread; a modal view gets the notifications queued for it when it is shown.
    /// </summary>
    public class ViewFormImpl : Form, IView
    {
        protected DocViewFactory factory;
        protected IView parent;
        protected BindingCollection bc;
        protected bool isClosing;
        protected ViewDialogResult viewDialogResult = ViewDialogResult.None;

        private IDocument document;
        private ViewTemplate template;
        private string viewName = string.Empty;
        private bool destroyed;
        private List<INotification> modalQueue = new List<INotification>();

        public ViewFormImpl()
        {
        }

        /// <summary>
        /// The main window of the program.
        /// </summary>
        public Pelnerex.AppView AppView
        {
            get
            {
                // Falls back to the singleton so this works before Create has set the factory.
                DocViewFactory f = factory ?? DocViewFactory.Instance;
                // Null when there is no root or when the root's "AppView" view is missing or of
                // another type.
                return f.Root == null ? null : f.FindView("AppView", f.Root) as Pelnerex.AppView;
            }
        }

        public virtual void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
        {
            this.document = document;
            this.template = template;
            this.factory = factory;
            this.parent = parent;
            // The bindings tie the document's attributes to this form's controls until Destroy
            // removes them.
            bc = new BindingCollection(document.AttributeStore, this);
        }

        public virtual void Destroy(bool closeView)
        {
            // Set first, so the close below does not call DestroyView again from OnFormClosed and
            // any later notifications are ignored.
            destroyed = true;
            bc.RemoveAllBindings();
            if (closeView)
            {
                isClosing = true;
                // A top-level form is closed; a form embedded as a child control is taken out of
                // its container instead.
                if (TopLevel)
                {
                    Close();
                }
                else if (Parent != null)
                {
                    Parent.Controls.Remove(this);
                }
                Dispose();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // A window the user closes is destroyed with it; a modal view is destroyed by the code
            // that showed it, after reading its result.
            if (!destroyed && !Modal && factory != null)
            {
                factory.DestroyView(viewName);
            }
        }

        #region Showing

        public void ShowView(ShowViewMode mode)
        {
            ShowView(mode, parent);
        }

        public virtual void ShowView(ShowViewMode mode, IView owner)
        {
            // Queued notifications are raised before showing, in particular before ShowDialog
            // blocks the caller.
            foreach (INotification notification in modalQueue)
            {
                RaiseNotify(notification);
            }
            modalQueue.Clear();

            Pelnerex.AppView mainView = owner as Pelnerex.AppView;
            if (mode == ShowViewMode.Modal)
            {
                // Blocks until the dialog closes; an owner that is not an IWin32Window becomes
                // null.
                ShowDialog(owner as IWin32Window);
            }
            else if ((template.Flags & ViewTemplateFlags.SubView) != 0 && mainView != null)
            {
                // A SubView-flagged view with the main window as owner is placed inside that
                // window rather than shown on its own.
                mainView.ShowSubView(this);
            }
            else
            {
                if (!Visible)
                {
                    // A Form owner makes this an owned window that stays above it.
                    if (owner is Form && TopLevel)
                        Show((Form)owner);
                    else
                        Show();
                }
                // Runs even when the form was already visible, which brings it to the front.
                Activate();
            }
        }

        public void ShowView(Int32 x, Int32 y, ShowViewMode mode)
        {
            ShowView(x, y, mode, parent);
        }

        public virtual void ShowView(Int32 x, Int32 y, ShowViewMode mode, IView owner)
        {
            MoveView(x, y);
            ShowView(mode, owner);
        }

        public void MoveView(int x, int y)
        {
            // Manual start position makes the next Show honour Location rather than a default
            // placement.
            StartPosition = FormStartPosition.Manual;
            Location = new Point(x, y);
        }

        public void CenterView(IView viewToCenterOn)
        {
            if (viewToCenterOn == null)
            {
                // With no view to center on, the form is centered on the screen when it is next
                // shown.
                StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            Point origin = new Point(viewToCenterOn.Left, viewToCenterOn.Top);
            Control control = viewToCenterOn as Control;
            // A nested control's Left and Top are relative to its parent, so its screen position
            // is used instead.
            if (control != null && control.Parent != null)
                origin = control.PointToScreen(Point.Empty);
            // For example, a 400x300 target at (100,50) and a 200x100 form give (100+100, 50+100)
            // = (200,150).
            MoveView(origin.X + (viewToCenterOn.Width - Width) / 2, origin.Y + (viewToCenterOn.Height - Height) / 2);
        }

        public void HideView()
        {
            Hide();
        }

        public virtual void PrimaryViewActivated()
        {
        }

        public void FocusView()
        {
            if (TopLevel)
                Activate();
            else
                Focus();
        }

        /// <summary>
        /// Draws the user's attention to the window; the platform has no flashing, so the window is
        /// brought forward.
        /// </summary>
        public void FlashView(uint count)
        {
            if (Visible && count > 0)
                BringToFront();
        }

        #endregion

        /// <summary>
        /// Raises Validated on the focused control, which writes its bindings back. Mono's
        /// ContainerControl.Validate does nothing, so there the event is raised here.
        /// </summary>
        public new bool Validate()
        {
            // The type Mono.Runtime exists only under Mono, so elsewhere, or with no focused
            // control, the standard validation runs.
            if (Type.GetType("Mono.Runtime") == null || ActiveControl == null)
                return base.Validate();
            // Reflection reaches the protected OnValidated of the focused control.
            typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ActiveControl, new object[] { EventArgs.Empty });
            return true;
        }

        #region Notifications

        public void QueueModalViewNotification(IDocument sender, NotificationMessage message, object[] parameters)
        {
            // Held until the next ShowView, which raises the queued notifications in order and
            // clears the queue.
            modalQueue.Add(new DocViewNotification(sender, message, parameters));
        }

        public void SendNotify(IDocument sender, NotificationMessage message, object[] parameters)
        {
            if (destroyed)
                return;
            INotification notification = new DocViewNotification(sender, message, parameters);
            // Marshals through the form itself once it has a handle, and through the factory's
            // UI-thread control before then.
            Control target = IsHandleCreated ? this : (factory == null ? null : factory.InvokeTarget);
            if (target != null && target.InvokeRequired)
                target.BeginInvoke(new DocViewNotificationEvent(RaiseNotify), notification);
            else
                RaiseNotify(notification);
        }

        public void RaiseNotify(INotification notification)
        {
            // Checked again because the view can be destroyed between BeginInvoke and the queued
            // call.
            if (destroyed)
                return;
            OnNotify(notification);
            if (Notify != null) Notify(notification);
        }

        /// <summary>
        /// Handles a notification on the UI thread; the base does nothing.
        /// </summary>
        protected virtual void OnNotify(INotification notification)
        {
        }

        public event DocViewNotificationEvent Notify;

        #endregion

        #region Properties

        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }

        public string DisplayName
        {
            get { return Text; }
            set { Text = value; }
        }

        public IDocument Document
        {
            get { return document; }
        }

        public ViewTemplate Template
        {
            get { return template; }
        }

        public IView ViewParent
        {
            get { return parent; }
        }

        public bool Destroyed
        {
            get { return destroyed; }
            set { destroyed = value; }
        }

        public ViewDialogResult ViewDialogResult
        {
            // Starts as None; derived views set it for the code that showed them modally.
            get { return viewDialogResult; }
        }

        #endregion
    }
}
