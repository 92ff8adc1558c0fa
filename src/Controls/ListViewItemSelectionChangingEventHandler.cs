/*
 * Delegate type for selection-changing events, taking a sender and
 * ListViewItemSelectionChangingEventArgs.
 */
namespace Dratavia.BRABEVIO.Controls
{
    public delegate void ListViewItemSelectionChangingEventHandler(object sender, ListViewItemSelectionChangingEventArgs args);
}
