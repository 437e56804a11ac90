using Prism.Interactivity.InteractionRequest;

namespace NuaiiLib.Notifictions
{
    public interface ICustomNotification : IConfirmation
    {
    }
}
