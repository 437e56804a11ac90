/*
 * A Prism pub-sub event whose subscribers receive a string payload when it is published.
 */
using Prism.Events;

namespace SYVITRA.Core.Events
{
    public class MessageSentEvent : PubSubEvent<string>
    {
    }
}
