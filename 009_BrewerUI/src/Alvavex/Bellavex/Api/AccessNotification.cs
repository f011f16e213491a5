/*
 * Internal enum of access notification levels; NONE is zero, so it is the default.
 */
using System.Net.Security;

namespace Alvavex.Bellavex.Api
{
    internal enum AccessNotification
    {
        NONE,
        OWNER_UPLOAD,
        OWNER_READ,
        OWNER
    }
}
