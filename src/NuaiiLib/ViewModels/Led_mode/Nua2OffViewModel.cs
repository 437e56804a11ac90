/*
 * Turns off the LEDs of the zone given by the "LedZone" navigation parameter by sending mode 0
 * through the shared LED model. Nothing is saved and no event is published.
 */
using NuaiiLib.Models;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels.Led_mode
{
   public class Nua2OffViewModel : BindableBase, INavigationAware
    {
        readonly Nua2LEDModel _led = Nua2LEDModel.Instance;
        int _selectZone = 0;
     
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            
        }

        /// <summary>
        /// Falls back to zone 0 when "LedZone" is absent. It sets mode 0 and the zone before
        /// LEDSendCmd so the command carries both.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var value = navigationContext.Parameters["LedZone"];
            if (value != null)
            {
                _selectZone = (int)value;
            }
            else
            {
                _selectZone = 0;
            }
            
            _led.LEDMode = 0;
            _led.Zone = (byte)_selectZone;

            _led.LEDSendCmd();
        }
    }
}
