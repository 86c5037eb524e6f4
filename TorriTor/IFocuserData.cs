/*
 * Requires a settable DataRevievedTime, which each implementer here stamps with DateTime.Now once
 * parsing completes.
 */
using System;

namespace TorriTor
{
    internal interface IFocuserData
    {
        DateTime DataRevievedTime { get; set; }
    }
}
