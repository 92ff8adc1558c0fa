/*
 * Flags for view templates; DefaultView and SubView are distinct bits and can be combined.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dratavia.BRABEVIO.DocView
{
    [Flags]
    public enum ViewTemplateFlags
    {
        None = 0,
        DefaultView = 1,
        SubView = 2
    }
}
