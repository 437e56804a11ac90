/*
 * A Prism pub-sub event with no payload; publishing it notifies subscribers without passing data.
 */
using Prism.Events;

namespace SYVITRA.Core.Events
{
    public class RestartApplication : PubSubEvent
    {
    }
}
