/*
 * Registers the module's views with Prism's navigation container and sets the starting view of
 * four regions: the main content area, the output-device area, the LED-mode area and the setup
 * area. For each region, RegisterTypes registers a group of views and then asks the injected
 * region manager to navigate that region to one of them. OnInitialized is empty, so all of this
 * happens while types are being registered.
 */
using NuaiiLib.Views;
using NuaiiLib.Views.Input;
using NuaiiLib.Views.Led_mode;
using NuaiiLib.Views.Output;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace NuaiiLib
{
    public class NuaiiMod : IModule
    {
        /// <summary>
        /// Kept from the constructor and used only inside RegisterTypes to choose each region's
        /// starting view.
        /// </summary>
        private readonly IRegionManager _regionManager;
        //實體化IRegionManager
        public NuaiiMod(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            /* 聚靈主Region */
            containerRegistry.RegisterForNavigation<Nua2Main>();
                containerRegistry.RegisterForNavigation<Nua2LED>();
                containerRegistry.RegisterForNavigation<Nua2Setup>();

            // The target string has to match a registered navigation name. RegisterForNavigation
            // with no key registers the view under its class name, so "Nua2Main" resolves to the
            // Nua2Main view registered above.
            _regionManager.RequestNavigate("Nua2ContentRegion", "Nua2Main");

            /* 輸出設備子Region */
            containerRegistry.RegisterForNavigation<Speaker>();
                containerRegistry.RegisterForNavigation<Spdif>();
                containerRegistry.RegisterForNavigation<Mic>();
                containerRegistry.RegisterForNavigation<Linein>();
                containerRegistry.RegisterForNavigation<Headphone>();

                containerRegistry.RegisterForNavigation<Nua2Device>();
                    containerRegistry.RegisterForNavigation<Nua2QuickEQ>();
                    containerRegistry.RegisterForNavigation<Nua2AudioEQ>();

            // The output area starts on Nua2Device. Speaker, Spdif, Mic, Linein, Headphone and the
            // two EQ pages are only reachable through later navigation requests.
            _regionManager.RequestNavigate("MainRegion", "Nua2Device");

            /* 燈光顯示設定子Region */
            containerRegistry.RegisterForNavigation<Nua2Off>();
                containerRegistry.RegisterForNavigation<Nua2StaticOn>();
                containerRegistry.RegisterForNavigation<Nua2Pulse>();
                containerRegistry.RegisterForNavigation<Nua2Breathing>();
                containerRegistry.RegisterForNavigation<Nua2Sonic>();
                containerRegistry.RegisterForNavigation<Nua2Firework>();
                containerRegistry.RegisterForNavigation<Nua2RainbowWave>();
                containerRegistry.RegisterForNavigation<Nua2Wave>();
                containerRegistry.RegisterForNavigation<Nua2Star>();
                containerRegistry.RegisterForNavigation<Nua2Lighting>();
                containerRegistry.RegisterForNavigation<Nua2LightningWave>();

            // The LED area opens on Nua2StaticOn, not on Nua2Off, even though Nua2Off is
            // registered first in this group.
            _regionManager.RequestNavigate("LED_Mode_Region", "Nua2StaticOn");

            containerRegistry.RegisterForNavigation<Nua2SetupBasic>();
            containerRegistry.RegisterForNavigation<Nua2SetupAdvanced>();

            // The setup area starts with the basic page. Nua2SetupAdvanced is registered so that
            // later requests can switch to it.
            _regionManager.RequestNavigate("SetupRegion", "Nua2SetupBasic");
        }

    }


}
