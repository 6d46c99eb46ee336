/*
 * Passes the single user-default settings record between the data layer and the view layer. It
 * reads all four flags at once and switches AutoSpellCheck, LatLong and UseDefaults each through
 * its own data-service call.
 */
using DAL.Services;
using DAL.Models;
using BLL.ViewModel;

namespace BLL.Service
{
    public class UserDefaultViewService
    {
       public DAL.Services.UserDefaultService _UserDefaultService = new DAL.Services.UserDefaultService();
        /// <summary>
        /// No null check is made, so a missing defaults record fails on the first field copied.
        /// </summary>
        public UserDefaultViewModel GetUserDefaults()
        {
            UserDefaultModel defaults = _UserDefaultService.GetUserDefaults();
            return new UserDefaultViewModel()
            {
                UserDefaultID = defaults.UserDefaultID,
                AutoSpellCheck = defaults.AutoSpellCheck,
                LatLong = defaults.LatLong,
                UseDefaults = defaults.UseDefaults
            };
        }
        public void ActivateSpellCheck(bool active)
        {
            _UserDefaultService.ActivateSpellCheck(active );
        }
        public void ActivateLatLong(bool active)
        {
            _UserDefaultService.ActivateLatLong(active);
        }
        public void ActivatUseDefaults(bool active)
        {
            _UserDefaultService.ActivatUseDefaults(active);
        }
    }
}
