/*
 * Delegate type that takes a Windows Forms Form to add or remove as an owned form.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void AddRemoveOwnedFormDelegate(System.Windows.Forms.Form form);
}
