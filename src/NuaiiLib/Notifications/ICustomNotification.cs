/*
 * Marker interface: a confirmation that adds no members of its own.
 */
using Prism.Interactivity.InteractionRequest;

namespace NuaiiLib.Notifications
{
    public interface ICustomNotification : IConfirmation
    {
    }
}
