/*
 * Wizard page contract: a CanContinue check, notification handling, and show and hide calls.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Pelnerex.InstantDesigner
{
    public interface IWizardPage
    {
        bool CanContinue();
        void OnNotify(Dratavia.BRABEVIO.DocView.INotification notification);
        void ShowPage();
        void HidePage();
    }
}
