/*
 * Loads the guest Wi-Fi settings for the Easy Setup access point page and writes them back to the
 * session's pending router detail. Initialize reads each entry through the base get methods, so
 * pending values take precedence over what the router reports. Back, SkipGuest and Save all end in
 * SaveSSIDs, which stores only the guest entries into temp.ap.
 */
using System.Collections.Generic;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Setup;

namespace MileRa.ViewModels.EasySetup
{
	public class AccessPointGuestViewModel: AccessPointViewModelBase
	{
		public AccessPointGuestViewModel(Context context):base(context)
		{
			resource = R.get(this);
			Initialize();
		}

		public void Initialize()
		{
			// If the router data, the pending detail or the router's access point is missing,
			// nothing is loaded and every field stays unset.
			if (router == null) { return; }
			if (temp == null) { return; }
			if (router.detail == null) { return; }
			if (router.detail.ap == null) { return; }
			// Gives temp an empty SSID list so that later saves have a list to write into.
			if (temp.ap == null)
			{
				temp.ap = new AccessPoint() { available5g = router.detail.ap.available5g, ssids = new List<SSID>(), };
			}
			// Set before SetSSIDs because the Available5g setter makes same2g visible again;
			// setting it afterwards would undo a checkbox turned on there.
			Available5g = router.detail.ap.available5g;
			SetSSIDs(router, temp);
		}

		private void SetSSIDs(Router router, RouterDetail temp)
		{
			SSID m2g = getMain2g(router, temp);
			if( m2g != null )
			{
				// Main values go into the backing fields directly and skip validation, while guest
				// values go through the setters and are checked.
				_Main2gSSID = m2g.ssid;
				_Main2gPass = m2g.pass;
				_Main2gType = EncryptionTypeHelper.name(m2g.type);
			}



			SSID g2g = getGuest2g(router, temp);
			if (g2g != null)
			{
				Guest2gSSID = g2g.ssid;
				Guest2gPass = g2g.pass;
				Guest2gType = EncryptionTypeHelper.name(g2g.type);
			}
			else
			{
				Guest2gType = DefEncryptionType;
			}
			// The guest option starts on when a guest SSID or password was loaded. For example, an
			// empty SSID with password "x" still turns it on.
			UseGuestCheckbox = ( ! Guest2gSSID.IsNullOrEmpty() ) || ( ! Guest2gPass.IsNullOrEmpty() );
			if (Available5g == false) { return; }



			SSID m5g = getMain5g(router, temp);
			SSID g5g = getGuest5g(router, temp);
			// When both the main and the guest 5G entries equal 2.4G (or both are missing), the
			// shared option turns on and the 5G fields are not loaded, as on the main page.
			if( isSameSSID( m2g, m5g ) == true && isSameSSID( g2g, g5g ) == true)
			{
				checkbox = true;
			}
			else
			{
				if (m5g != null)
				{
					_Main5gSSID = m5g.ssid;
					_Main5gPass = m5g.pass;
					_Main5gType = EncryptionTypeHelper.name(m5g.type);
				}
				if (g5g != null)
				{
					Guest5gSSID = g5g.ssid;
					Guest5gPass = g5g.pass;
					Guest5gType = EncryptionTypeHelper.name(g5g.type);
				}
				else
				{
					Guest5gType = DefEncryptionType;
				}



				if (UseGuestCheckbox == false)
				{
					UseGuestCheckbox = (!Guest5gSSID.IsNullOrEmpty()) || (!Guest5gPass.IsNullOrEmpty());
				}
			}

		}

		public override void Back()
		{
			SaveSSIDs(temp);
			base.Back();
		}

		public override void SkipGuest()
		{
			// Blanks the guest fields, leaving the 5G ones alone when the router has no 5G, then
			// saves them before the base step runs.
			Guest2gSSID = "";
			Guest2gPass = "";
			Guest2gType = DefEncryptionType;
			if (Available5g == true)
			{
				Guest5gSSID = "";
				Guest5gPass = "";
				Guest5gType = DefEncryptionType;
			}
			SaveSSIDs(temp);
			base.SkipGuest();
		}

		public override bool Save()
		{
			SaveSSIDs(temp);
			return true;
		}

		private void SaveSSIDs( RouterDetail temp )
		{
			// When 5G mirrors 2.4G, the guest 2.4G values are copied into the 5G fields first.
			// Only guest entries are written, and the 5G entry is skipped when the router reports
			// no 5G.
			if( checkbox == true )
			{
				Guest5gSSID = Guest2gSSID;
				Guest5gPass = Guest2gPass;
				Guest5gType = Guest2gType;
			}
			saveGuest2g(temp);

			if (router.detail.ap.available5g == false) { return; }
			saveGuest5g(temp);
		}
	}
}
