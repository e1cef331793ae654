/*
 * Logs users in and looks them up through a UserService over the SQLite UserRepository, reporting
 * problems through the base model's UI helpers.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Domain.Users.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Users;
using Presentation.Utils;

namespace Presentation.Models
{
    public class UserModel : BaseModel
    {
        IUserService userService;
        
        public UserModel (Context context, bool showErrors = true) : base(context, null, showErrors)
        {
            userService = new UserService(new UserRepository());
        }
        
        #region Interface
        
		public async Task<User> Login(string username, string password)
		{
			// Starting with UnknownUser means Login never returns null: this stays the result on
			// wrong credentials or on any exception.
			User user = new UnknownUser (username);
            
			try {
				User storedUser = await userService.GetUserAsync (username);

				if (!(storedUser is UnknownUser) && Encryption.CheckPasswordValidity (password, storedUser.Password)) {
					user = storedUser;

					// On success the user's id is saved under the StaffLoggedIn preference, and
					// the user becomes the current terminal's user.
					Utils.Utils.PreferenceUtils.SetString (Context, Utils.Utils.PreferenceUtils.StaffLoggedIn, user.Id);
					
					AppData.TerminalGetCurrent (Context).User = user;
				} else {
					ShowDialog (Resource.String.wrongUsernameOrPassword);
				}
			} catch (Exception exception) {
				HandleUIException (exception);
			}

			return user;
		}

		public User UserGetById (string userId)
		{
			// Unlike Login, this returns null when the service throws.
			User user = null;

			try {
				user = userService.GetUser (userId);
			} catch (Exception exception) {
				HandleUIException (exception);
			}

			return user;
        }
        #endregion
    }
}
