// TEMPORARY on branch h-strips: an empty SourceGrid3.CellContext so that CommonDelegates.cs (which the
// panel grid needs for VisibleMetersChangedEventHandler) compiles before the SourceGrid3 stand-in of
// branch h-grid is merged. Delete this file when that stand-in comes in.
namespace SourceGrid3
{
    public struct CellContext
    {
    }
}
