/*
 * The contract for reaching the default and apply composite commands, which ApplicationCommands
 * implements.
 */
using Prism.Commands;

namespace SYVITRA.Core
{
    public interface IApplicationCommands
    {
        CompositeCommand DefaultCommand { get; }

        CompositeCommand ApplyCommand { get; }
    }
}
