using System.Windows.Forms;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Base of the pages of the Options dialog: a page loads its options from its host and saves
    /// them back, and follows the notifications that change them.
    /// </summary>
    public class ApplicationOptionsPage : UserControl
    {
        protected IApplicationOptionsPageHost pageHost;
        private string caption = string.Empty;

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public IApplicationOptionsPageHost PageHost
        {
            get { return pageHost; }
            set { pageHost = value; }
        }

        public virtual void LoadOptions()
        {
        }

        public virtual void SaveOptions()
        {
        }

        public virtual void OnNotify(INotification notification)
        {
        }
    }
}
