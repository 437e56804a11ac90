// Stand-in for Prism's RegionManager (Prism.Regions), written from NUAPro's callers.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Regions
{
    /// <summary>
    /// A ContentControl that sets RegionManager.RegionName is the region of that name; RequestNavigate
    /// shows in it the view registered for navigation under the given class name.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        /// <summary>
        /// This dictionary is shared by every RegionManager instance, while in Prism each region
        /// manager owns its own region collection.
        /// </summary>
        private static readonly Dictionary<string, Region> _regions = new Dictionary<string, Region>();

        public static string GetRegionName(DependencyObject target)
        {
            return (string)target.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject target, string value)
        {
            target.SetValue(RegionNameProperty, value);
        }

        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            ContentControl host = target as ContentControl;
            if (host != null && e.NewValue is string)
            {
                // A second host with the same name replaces the first here, while Prism's region
                // collection refuses a duplicate name.
                _regions[(string)e.NewValue] = new Region(host);
            }
        }

        public void RequestNavigate(string regionName, string source)
        {
            RequestNavigate(regionName, source, null);
        }

        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            Region region;
            IContainerProvider container = ContainerLocator.Container;
            if (!_regions.TryGetValue(regionName, out region) || !container.IsRegistered(typeof(object), source))
            {
                return;
            }

            NavigationContext context = new NavigationContext(navigationParameters);
            // Only the DataContext is checked for INavigationAware here, while Prism also calls
            // the view itself when the view implements the interface.
            INavigationAware leaving = ViewModelOf(region.Host.Content);
            if (leaving != null)
            {
                leaving.OnNavigatedFrom(context);
            }

            FrameworkElement view = region.Views.FirstOrDefault(candidate => candidate.GetType().Name == source
                && (ViewModelOf(candidate) == null || ViewModelOf(candidate).IsNavigationTarget(context)));
            if (view == null)
            {
                view = (FrameworkElement)container.Resolve(typeof(object), source);
                view.DataContext = ViewModelLocationProvider.CreateViewModel(view.GetType());
                region.Views.Add(view);
            }

            region.Host.Content = view;
            INavigationAware arriving = ViewModelOf(view);
            if (arriving != null)
            {
                arriving.OnNavigatedTo(context);
            }
        }

        private static INavigationAware ViewModelOf(object view)
        {
            FrameworkElement element = view as FrameworkElement;
            return element == null ? null : element.DataContext as INavigationAware;
        }

        private class Region
        {
            public Region(ContentControl host)
            {
                Host = host;
            }

            public ContentControl Host { get; private set; }

            public List<FrameworkElement> Views { get; } = new List<FrameworkElement>();
        }
    }
}
