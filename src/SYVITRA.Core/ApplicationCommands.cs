/*
 * Supplies two Prism composite commands, each created once per instance; the getters always return
 * those same objects, so child commands registered on them run together.
 */
using Prism.Commands;

namespace SYVITRA.Core
{
    public class ApplicationCommands : IApplicationCommands
    {
        public CompositeCommand DefaultCommand
        {
            get { return _defaultCommand; }
        }

        public CompositeCommand ApplyCommand
        {
            get { return _applyCommand; }
        }

        private CompositeCommand _defaultCommand = new CompositeCommand();

        private CompositeCommand _applyCommand = new CompositeCommand();
    }
}
