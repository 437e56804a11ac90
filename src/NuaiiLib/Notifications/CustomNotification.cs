/*
 * Joins Prism's Confirmation with ICustomNotification for interaction requests and adds no
 * members.
 */
using Prism.Interactivity.InteractionRequest;

namespace NuaiiLib.Notifications
{
    public class CustomNotification : Confirmation, ICustomNotification
    {
    }
}
