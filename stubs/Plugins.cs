// Stand-ins for two plug-ins' types that the game's interfaces name: the alert plug-in's Alert
// (PaperPlaneTools) and the Tutela SDK's failure arguments. Nothing here shows alerts or starts
// the SDK.
using System;

namespace PaperPlaneTools
{
    public class Alert
    {
    }
}

namespace Tutela
{
    public class FailedToInitializeEventArgs : EventArgs
    {
    }
}
