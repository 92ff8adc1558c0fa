/*
 * Declares the delegate types used as event signatures across the namespace. They cover grid cell
 * mouse and mute actions, matrix crosspoint attribute changes, row and sub-panel expansion,
 * tabbing between lines, and VoIP line, call appearance, dial mode, popup, function and
 * notification changes. They also cover port changes and visible meter changes. Most pass plain
 * arguments instead of the usual sender-and-args pair; only the tab and visible-meter delegates
 * take an object sender.
 */
using Dratavia.BRABEVIO.Data;
using SourceGrid3;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public delegate void MouseCellEvent(CellContext cellContext, System.Windows.Forms.MouseEventArgs e);
    public delegate void MatrixCrosspointAttributeChangedEvent(string inChannel, string outChannel, IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate);
    public delegate void ToggleCellMuteEvent(CellContext cellContext);
    public delegate void RowExpandingEvt(ChannelPanel sender, int rowTop, int rowBottom, int deltaHeight);
    public delegate void SubPanelExpandingEvt(ChannelSubPanel subPanel, bool expanding);
    public delegate void SubPanelExpandButtonClickedEvt(ChannelSubPanel subPanel, bool expanding);
    public delegate void TabToNextLineEvent(object sender, TabToLineArgs args);
    public delegate void VoipLineSelectionChangedEvent(int index);
    public delegate void VoipDialModeEvent(VoipDialMode mode);
    /// <summary>
    /// The state-change delegates such as this one pass the old and the new state together, so a
    /// handler sees the whole transition without tracking the previous value itself.
    /// </summary>
    public delegate void VoipLineStateChangedEvent(int index, VoipLineState oldState, VoipLineState newState);
    public delegate void VoipCallAppearanceSelectionChangedEvent(int index);
    public delegate void VoipCallAppearanceInfoChangedEvent(int index, int infoIndex, string info);
    public delegate void VoipCallAppearanceLineChangedEvent(int index, int line);
    public delegate void VoipCallAppearanceStateChangedEvent(int index, VoipCallAppearanceState oldState, VoipCallAppearanceState newState);
    public delegate void VoipPopupChangedEvent(string popup);
    public delegate void VoipFunctionActivatedEvent(VoipFunctionType functionType, VoipUIState oldState, VoipUIState newState);
    public delegate void VoipFunctionsUpdatedEvent(VoipFunctionType[] newFunctionTypes);
    public delegate void PortChangedEvent(int port);
    public delegate void VoipNotificationChangedEvent(int index, string notification);
    public delegate void VisibleMetersChangedEventHandler(object sender, VisibleMetersChangedEventArgs args);

}
