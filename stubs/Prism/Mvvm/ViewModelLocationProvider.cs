// Stand-in for Prism's ViewModelLocationProvider (Prism.Mvvm), written from NUAPro's callers.
using System;
using Prism.Ioc;

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        /// <summary>
        /// The view model of a view, found by name (NuaiiLib.Views.Output.Speaker ->
        /// NuaiiLib.ViewModels.Output.SpeakerViewModel) and created by the container; null when there is none.
        /// </summary>
        public static object CreateViewModel(Type viewType)
        {
            string name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
            Type viewModelType = viewType.Assembly.GetType(name);
            return viewModelType == null ? null : ContainerLocator.Container.Resolve(viewModelType);
        }
    }
}
