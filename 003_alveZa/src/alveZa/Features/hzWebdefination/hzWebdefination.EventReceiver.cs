using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.SharePoint;

namespace alveZa.Features.hzWebdefination
{
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("bc6eb826-8b2d-4459-8ef0-1897500c9175")]
    public class hzWebdefinationEventReceiver : SPFeatureReceiver
    {
    }
}
