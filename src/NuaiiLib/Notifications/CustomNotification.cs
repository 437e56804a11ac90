using Prism.Interactivity.InteractionRequest;

namespace NuaiiLib.Notifictions
{
    public class CustomNotification : Confirmation, ICustomNotification
    {
    }
}
