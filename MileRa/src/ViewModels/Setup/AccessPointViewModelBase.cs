/*
 * Backs the access point settings pages. It holds the main and guest SSID, password and encryption
 * type for the 2.4G and 5G bands, checks each edit, and writes finished entries into the session's
 * pending router detail. Values come from temp.ap first and from the router's own detail when temp
 * has no entry for that category and band. The setters call check methods that record messages
 * through setError, and InputError joins those messages for display. The checkbox flag makes 5G
 * mirror 2.4G and drops the 5G errors, and turning UseGuestCheckbox off empties all guest fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels.Validation;

namespace MileRa.ViewModels.Setup
{
	public class AccessPointViewModelBase : ViewModelBase
	{
		/// <summary>
		/// Display name of WPA2 AES, used as the default type; each Type setter also falls back to
		/// it when it receives null.
		/// </summary>
		static public string DefEncryptionType = EncryptionTypeHelper.name(EncryptionType.WPA2_AES);
		/// <summary>
		/// Visibility strings assigned to has5g and same2g for the view.
		/// </summary>
		protected const string VISIBLE = "visible";
		protected const string HIDDEN = "hidden";

		protected const string TO_USE_RANDOM_SSID_PASS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890-_" ;
		protected const int RANDOM_SSID_MIN = 24;
		protected const int RANDOM_SSID_MAX = 32;
		protected const int RANDOM_PASS_MIN = 20;
		protected const int RANDOM_PASS_MAX = 26;
		/// <summary>
		/// Backing fields for the twelve editable values; writing to them directly skips the checks
		/// that the matching properties run.
		/// </summary>
		protected string _Main2gSSID;
		protected string _Main2gPass;
		protected string _Main2gType;
		protected string _Main5gSSID;
		protected string _Main5gPass;
		protected string _Main5gType;
		protected string _Guest2gSSID;
		protected string _Guest2gPass;
		protected string _Guest2gType;
		protected string _Guest5gSSID;
		protected string _Guest5gPass;
		protected string _Guest5gType;

		public Livet.ObservableSynchronizedCollection<string> WiFiEncryptionTypes { get; set; }
		/// <summary>
		/// router holds what the device reports and temp holds the pending edits; both are taken
		/// from the session once, in the constructor.
		/// </summary>
		public Apis.ApiValues.Router router;
		public Apis.ApiValues.RouterDetail temp ;

		private bool available5g;
		/// <summary>
		/// The setter updates the visibility strings before it stores the flag, and it resets
		/// same2g to visible, so it must run before checkbox is set.
		/// </summary>
		public bool Available5g
		{
			get{ return available5g; }
			set
			{
				setHas5g(value);
				available5g = value;
			}
		}

		public AccessPointViewModelBase(Context context)
		{
			this.context = context;
			router = this.context.session.router;
			temp = this.context.session.temp;
			// Fills the selectable list with the display name of every type that
			// EncryptionTypeHelper.all returns.
			WiFiEncryptionTypes = new Livet.ObservableSynchronizedCollection<string>(Apis.ApiValues.EncryptionTypeHelper.all().Select(a => Apis.ApiValues.EncryptionTypeHelper.name(a)));
		}

		/// <summary>
		/// Removes every entry that has the new SSID's category and band and then adds the new one,
		/// so exactly one entry matches that pair afterwards. Without an access point or an SSID
		/// list, it opens an error popup and returns to the splash page instead.
		/// </summary>
		public void SaveSSID(Apis.ApiValues.AccessPoint ap, Apis.ApiValues.SSID ssid)
		{
			if (ap == null || ap.ssids == null)
			{
				new PopupViewModel(context,PopupViewModel.Level.ERROR,"ルーターのSSID情報が取得できません。").Open();
				context.next(PageType.Splash);
				return;
			}
			ap.ssids.RemoveAll(a => a.category == ssid.category && a.band == ssid.band) ;
			ap.ssids.Add(ssid);
		}

		/// <summary>
		/// Each get method looks in temp.ap first and falls back to the router's detail; it returns
		/// null when neither has an entry.
		/// </summary>
		protected SSID getMain2g(Router router , RouterDetail temp)
		{
			SSID ssid = Find(temp.ap, SSIDCategory.MAIN, Band.Frequency_2G);
			if( ssid == null )
			{
				ssid = Find(router.detail.ap, SSIDCategory.MAIN, Band.Frequency_2G);
			}
			return ssid;
		}

		protected SSID getMain5g(Router router, RouterDetail temp)
		{
			SSID ssid = Find(temp.ap, SSIDCategory.MAIN, Band.Frequency_5G);
			if (ssid == null)
			{
				ssid = Find(router.detail.ap, SSIDCategory.MAIN, Band.Frequency_5G);
			}
			return ssid;
		}

		protected SSID getGuest5g(Router router, RouterDetail temp)
		{
			SSID ssid = Find(temp.ap, SSIDCategory.GUEST, Band.Frequency_5G);
			if (ssid == null)
			{
				ssid = Find(router.detail.ap, SSIDCategory.GUEST, Band.Frequency_5G);
			}
			return ssid;
		}


		protected SSID getGuest2g(Router router, RouterDetail temp)
		{
			SSID ssid = Find(temp.ap, SSIDCategory.GUEST, Band.Frequency_2G);
			if (ssid == null)
			{
				ssid = Find(router.detail.ap, SSIDCategory.GUEST, Band.Frequency_2G);
			}
			return ssid;
		}

		protected SSID Find( AccessPoint ap, SSIDCategory c, Band band )
		{
			// List.Find returns the first entry that matches, or null when none does.
			return ap.ssids.Find(a => a.category == c && a.band == band);
		}

		/// <summary>
		/// Each read also refreshes whether NextCommand and SkipGuestCommand can run, so the button
		/// state follows the error text. Null or empty messages are dropped and the rest are joined
		/// one per line with CRLF; when none are left, the result is an empty string.
		/// </summary>
		public string InputError
		{
			get { 
				NextCommand.RaiseCanExecuteChanged();  
				SkipGuestCommand.RaiseCanExecuteChanged();
				List<string> list = _errors.Where(a => StringUtil.IsEmpty(a.Value) == false).Select(a => a.Value).ToList();
				if( list.IsEmpty() == false )
				{
					return String.Join("\r\n", list);
				}
				return "";
			}
		}

		/// <summary>
		/// True only when the given name equals the display name of EncryptionType.None.
		/// </summary>
		protected bool isTypeNone(string type)
		{
			if( type == EncryptionTypeHelper.name(EncryptionType.None) )
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Compares two entries field by field. Two nulls count as the same and one null as
		/// different. For example, SSID "A" with the same password and WPA2 AES on both bands gives
		/// true, and a different password gives false.
		/// </summary>
		protected bool isSameSSID(Apis.ApiValues.SSID ssid2g, Apis.ApiValues.SSID ssid5g)
		{
			if( ssid2g == null && ssid5g == null )
			{
				return true;
			}
			if( ssid2g == null )
			{
				return false;
			}
			if( ssid5g == null )
			{
				return false;
			}
			if( ssid2g.ssid != ssid5g.ssid )
			{
				return false;
			}
			if( ssid2g.pass != ssid5g.pass )
			{
				return false;
			}
			if( ssid2g.type != ssid5g.type )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An empty main 2.4G SSID gets the required-field message. Otherwise the main 5G checks
		/// run again, because they compare against this value, and ValidSSID's SSID rules give the
		/// result.
		/// </summary>
		public virtual string checkMain2gSSID( string value )
		{
			if( value.IsNullOrEmpty() )
			{
				return "メイン(2.4g)のSSIDは入力必須です。";
			}
			checkMain5gSSID();
			return ValidSSID.GetSSIDErrorMsg(value);
		}


		protected string checkMain2gPass( string value , string type)
		{
			return ValidSSID.GetPasswdErrMsg(value, type);
		}


		/// <summary>
		/// Checks the guest 2.4G password and the guest 5G SSID again first, since both depend on
		/// this SSID. A guest SSID equal to the main 2.4G SSID gets the duplicate message;
		/// otherwise the rule that allows a blank SSID applies.
		/// </summary>
		protected void checkGuest2gSSID()
		{
			string error = null;
			checkGuest2gPass();
			checkGuest5gSSID();
			if ( isEqualSSID( _Main2gSSID, _Guest2gSSID ) )
			{
				error = "メインのSSID(2.4G)とゲストのSSID(2.4G)が同じです";
			}
			else
			{
				error = ValidSSID.GetSSIDBlankAbleErrorMsg(_Guest2gSSID);
			}
			setError("Guest2gSSID", error);
			RaisePropertyChanged("Guest2gSSID");
		}

		/// <summary>
		/// With no SSID, a password on its own is an error and a blank password clears the error.
		/// With an SSID, ValidSSID judges the password against the current type.
		/// </summary>
		protected void checkGuest2gPass()
		{
			string error = null;
			if ( _Guest2gSSID.IsNullOrEmpty() )
			{
				if( _Guest2gPass.IsNullOrEmpty() == false )
				{
					error = "ゲストのSSID(2.4G)が入力されていません。パスワードのみを設定することはできません。";
				}
				setError("Guest2gPass", error);
				RaisePropertyChanged("Guest2gPass");
			}
			else
			{
				setError("Guest2gPass", ValidSSID.GetPasswdErrMsg(_Guest2gPass, _Guest2gType));
				RaisePropertyChanged("Guest2gPass");
			}
		}



		/// <summary>
		/// When 5G mirrors 2.4G, the error is cleared. Otherwise a match with the main 2.4G SSID is
		/// reported first and a match with the guest 5G SSID second; each one returns early and
		/// skips the password check. With no clash, the password is checked and the SSID error
		/// becomes the result of the blank-allowed rule.
		/// </summary>
		protected void checkMain5gSSID()
		{
			string error = null;
			if( checkbox == true )
			{
				setError("Main5gSSID", error);
				RaisePropertyChanged("Main5gSSID");
			}
			else
			{
				if (isEqualSSID(_Main5gSSID, _Main2gSSID))
				{
					error = "メインのSSID(2.4G)とメインのSSID(5G)が同じです。";
					setError("Main5gSSID", error);
					RaisePropertyChanged("Main5gSSID");
					return;
				}
				if (isEqualSSID(_Guest5gSSID, _Main5gSSID))
				{
					error = "メインのSSID(5G)とゲストのSSID(5G)が同じです。";
					setError("Main5gSSID", error);
					RaisePropertyChanged("Main5gSSID");
					return;
				}
				else
				{
					setError("Main5gSSID", error);
				}
				checkMain5gPass();
				setError("Main5gSSID", ValidSSID.GetSSIDBlankAbleErrorMsg(_Main5gSSID));
				RaisePropertyChanged("Main5gSSID");
			}
		}

		/// <summary>
		/// Same rule as the guest 2.4G password check, applied to the main 5G pair.
		/// </summary>
		protected void checkMain5gPass()
		{
			string error = null;
			if ( _Main5gSSID.IsNullOrEmpty() )
			{
				if (_Main5gPass.IsNullOrEmpty() == false)
				{
					error = "メインのSSID(5G)が入力されていません。パスワードのみを設定することはできません。";
				}
				setError("Main5gPass", error);
				RaisePropertyChanged("Main5gPass");
			}
			else
			{
				setError("Main5gPass", ValidSSID.GetPasswdErrMsg(_Main5gPass, _Main5gType));
				RaisePropertyChanged("Main5gPass");
			}
		}

		/// <summary>
		/// Same order as the main 5G check: clear the error when mirroring, then test for
		/// duplicates against guest 2.4G and main 5G, then apply the password and SSID rules.
		/// </summary>
		protected void checkGuest5gSSID()
		{
			string error = null;
			if (checkbox == true)
			{
				setError("Guest5gSSID", error);
			}
			else
			{
				if (isEqualSSID(_Guest5gSSID, _Guest2gSSID))
				{
					error = "ゲストのSSID(2.4G)とゲストのSSID(5G)が同じです。";
					setError("Guest5gSSID", error);
					return;
				}
				if (isEqualSSID(_Guest5gSSID, _Main5gSSID))
				{
					error = "メインのSSID(5G)とゲストのSSID(5G)が同じです。";
					setError("Guest5gSSID", error);
					return;
				}
				else
				{
					setError("Guest5gSSID", error);
				}
				checkGuest5gPass();
				setError("Guest5gSSID", ValidSSID.GetSSIDBlankAbleErrorMsg(_Guest5gSSID));
			}
		}

		/// <summary>
		/// Same rule as the guest 2.4G password check, applied to the guest 5G pair.
		/// </summary>
		protected void checkGuest5gPass()
		{
			string error = null;
			if (_Guest5gSSID.IsNullOrEmpty())
			{
				if (_Guest5gPass.IsNullOrEmpty() == false)
				{
					error = "ゲストのSSID(5G)が入力されていません。パスワードのみを設定することはできません。";
				}
				setError("Guest5gPass", error);
				RaisePropertyChanged("Guest5gPass");
			}
			else
			{
				setError("Guest5gPass", ValidSSID.GetPasswdErrMsg(_Guest5gPass, _Guest5gType));
				RaisePropertyChanged("Guest5gPass");
			}
		}

		/// <summary>
		/// Two null or empty values are never called equal, so blank optional fields don't count as
		/// duplicates. Otherwise this is plain string equality: ("A","A") gives true and (null,"A")
		/// gives false.
		/// </summary>
		protected bool isEqualSSID(string ssid1, string ssid2)
		{
			if( ssid1.IsNullOrEmpty() && ssid2.IsNullOrEmpty() )
			{
				return false;
			}
			if (ssid1 == ssid2)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Each save method builds an SSID from the backing fields, parses the type name back to
		/// its enum, and passes it to SaveSSID for temp.ap.
		/// </summary>
		protected void saveMain2g(RouterDetail temp)
		{
			SSID ssid = new SSID() { category = SSIDCategory.MAIN, band = Band.Frequency_2G, ssid = _Main2gSSID, pass = _Main2gPass, type = EncryptionTypeHelper.parse(_Main2gType), };
			SaveSSID(temp.ap, ssid);
		}

		protected void saveMain5g(RouterDetail temp)
		{
			SSID ssid = new SSID() { category = SSIDCategory.MAIN, band = Band.Frequency_5G, ssid = _Main5gSSID, pass = _Main5gPass, type = EncryptionTypeHelper.parse(_Main5gType), };
			SaveSSID(temp.ap, ssid);
		}

		protected void saveGuest2g(RouterDetail temp)
		{
			SSID ssid = new SSID() { category = SSIDCategory.GUEST, band = Band.Frequency_2G, ssid = _Guest2gSSID, pass = _Guest2gPass, type = EncryptionTypeHelper.parse(_Guest2gType), };
			SaveSSID(temp.ap, ssid);
		}

		protected void saveGuest5g(RouterDetail temp)
		{
			SSID ssid = new SSID() { category = SSIDCategory.GUEST, band = Band.Frequency_5G, ssid = _Guest5gSSID, pass = _Guest5gPass, type = EncryptionTypeHelper.parse(_Guest5gType), };
			SaveSSID(temp.ap, ssid);
		}




		/*
		 * View 変数
		 */

		private string _has5g;
		public string has5g
		{
			get{ return _has5g; }
			set
			{
				if( _has5g == value ){	return; }
				_has5g = value;
				RaisePropertyChanged("has5g");
			}
		}

		/// <summary>
		/// has5g and same2g both follow the 5G flag here; setSameSSID later hides same2g on its
		/// own.
		/// </summary>
		private void setHas5g(bool value)
		{
			if( value == true )
			{
				has5g = VISIBLE;
				same2g = VISIBLE;
			}
			else
			{
				has5g = HIDDEN;
				same2g = HIDDEN;
			}
		}


		private string _same2g;
		public string same2g
		{
			get{ return _same2g; }
			set
			{
				if (_same2g == value) { return; }
				_same2g = value;
				RaisePropertyChanged("same2g");
			}
		}


		public string Main2gSSID
		{
			get { return _Main2gSSID; }
			set
			{

				if ( _Main2gSSID == value ){ return; }
				_Main2gSSID = value;
				setError("Main2gSSID", checkMain2gSSID(value));
				RaisePropertyChanged("Main2gSSID");
			}
		}

		public string Main2gPass
		{
			get { return _Main2gPass; }
			set
			{
				if(_Main2gPass==value){return;}
				_Main2gPass = value;
				setError("Main2gPass",checkMain2gPass(value, Main2gType));
				RaisePropertyChanged("Main2gPass");
			}
		}

		/// <summary>
		/// Null becomes WPA2 AES. Choosing no encryption makes the password read-only and empties
		/// it, and the password is then checked again against the new type.
		/// </summary>
		public string Main2gType
		{
			get { return _Main2gType; }
			set
			{
				if( value == null){	value = EncryptionTypeHelper.name(EncryptionType.WPA2_AES); }
				if( _Main2gType == value ) { return; }
				_Main2gType = value;
				RaisePropertyChanged("Main2gType");
				M2ReadOnly = isTypeNone(value);
				if (M2ReadOnly==true)
				{
					setError("Main2gPass", null);
					Main2gPass = ""; 
				}
				setError("Main2gPass",checkMain2gPass(Main2gPass,value));
				RaisePropertyChanged("Main2gPass");
			}
		}
		private bool _M2ReadOnly;
		public bool M2ReadOnly
		{
			get { return _M2ReadOnly; }
			set
			{
				if( _M2ReadOnly == value ){	 return; }
				_M2ReadOnly = value;
				RaisePropertyChanged("M2ReadOnly");
			}
		}

		/// <summary>
		/// The 5G setters have no equality guard, unlike the 2.4G ones, so every assignment runs
		/// the checks again and raises a notification, even when the value is unchanged.
		/// </summary>
		public string Main5gSSID
		{
			get { return _Main5gSSID; }
			set
			{
				_Main5gSSID = value;
				checkMain5gSSID();
				RaisePropertyChanged("Main5gSSID");
			}
		}

		public string Main5gPass
		{
			get { return _Main5gPass; }
			set
			{
				_Main5gPass = value;
				checkMain5gPass();
				RaisePropertyChanged("Main5gPass");
			}
		}

		public string Main5gType
		{
			get{ return _Main5gType; }
			set
			{
				if( value == null){	value = EncryptionTypeHelper.name(EncryptionType.WPA2_AES); }
				if (_Main5gType == value) { return; }
				_Main5gType = value;
				RaisePropertyChanged("Main5gType");
				M5ReadOnly = isTypeNone(value);
				if (M5ReadOnly == true)
				{
					setError("Main5gPass", null);
					Main5gPass = "";
				}
				checkMain5gPass();
				RaisePropertyChanged("Main5gPass");
			}
		}
		private bool _M5ReadOnly;
		public bool M5ReadOnly
		{
			get { return _M5ReadOnly; }
			set
			{
				if (_M5ReadOnly == value) { return; }
				_M5ReadOnly = value;
				RaisePropertyChanged("M5ReadOnly");
			}
		}
		
		public string Guest2gSSID
		{
			get { return _Guest2gSSID; }
			set
			{
				if (_Guest2gSSID == value) { return; }
				_Guest2gSSID = value;
				checkGuest2gSSID();
				RaisePropertyChanged("Guest2gSSID");
			}
		}

		public string Guest2gPass
		{
			get { return _Guest2gPass; }
			set
			{
				if( _Guest2gPass == value){ return;  }
				_Guest2gPass = value;
				checkGuest2gPass();
				RaisePropertyChanged("Guest2gPass");
			}
		}

		/// <summary>
		/// For guest 2.4G, the read-only flag empties the password in its own setter rather than in
		/// this one.
		/// </summary>
		public string Guest2gType
		{
			get{ return _Guest2gType; }
			set{
				if( value == null){	value = EncryptionTypeHelper.name(EncryptionType.WPA2_AES); }
				if( _Guest2gType == value){	return; }
				_Guest2gType = value;
				RaisePropertyChanged("Guest2gType");
				G2ReadOnly = isTypeNone(_Guest2gType);
				checkGuest2gPass();
				RaisePropertyChanged("Guest2gPass");
			}
		}

		private bool _G2ReadOnly;
		public bool G2ReadOnly
		{
			get{ return _G2ReadOnly; }
			set
			{
				if( _G2ReadOnly == value ){	 return; }
				_G2ReadOnly = value;
				// Turning read-only on clears the password error and empties the password through
				// its setter, which checks it again.
				if (value == true)
				{
					setError("Guest2gPass", null);
					Guest2gPass = ""; 
				}
				RaisePropertyChanged("G2ReadOnly");
			}
		}

		public string Guest5gSSID
		{
			get { return _Guest5gSSID; }
			set
			{
				_Guest5gSSID = value;
				checkGuest5gSSID();
				RaisePropertyChanged("Guest5gSSID");
			}
		}

		public string Guest5gPass
		{
			get { return _Guest5gPass; }
			set
			{
				_Guest5gPass = value;
				checkGuest5gPass();
				RaisePropertyChanged("Guest5gPass");
			}
		}

		public string Guest5gType
		{
			get{ return _Guest5gType; }
			set{
				if( value == null){	value = EncryptionTypeHelper.name(EncryptionType.WPA2_AES); }
				if( _Guest5gType == value){	return; }
				_Guest5gType = value;
				RaisePropertyChanged("Guest5gType");
				G5ReadOnly = isTypeNone(_Guest5gType);
				if (G5ReadOnly == true)
				{
					setError("Guest5gPass", null);
					Guest5gPass = ""; 
				}
				checkGuest5gPass();
				RaisePropertyChanged("Guest5gPass");
			}
		}

		private bool _G5ReadOnly;
		public bool G5ReadOnly
		{
			get{ return _G5ReadOnly; }
			set
			{
				if( _G5ReadOnly == value ){	 return; }
				_G5ReadOnly = value;
				RaisePropertyChanged("G5ReadOnly");
			}
		}
		private bool _checkbox;

		public string _InputError;

		/// <summary>
		/// A changed value raises its notification and then applies setSameSSID; assigning the same
		/// value again does nothing.
		/// </summary>
		public bool checkbox
		{
			get{ return _checkbox; }
			set
			{
				if( _checkbox == value){	return;  }
				_checkbox = value;
				RaisePropertyChanged("checkbox");
				setSameSSID(value);
			}
		}


		/// <summary>
		/// True hides the 5G fields and clears the main 5G errors. False shows them and copies the
		/// main 2.4G values into main 5G through the setters, so the copies are checked.
		/// </summary>
		public virtual void setSameSSID(bool isSame)
		{
			if( isSame == true )
			{
				same2g = HIDDEN;
				setError("Main5gSSID", null);
				setError("Main5gPass", null);
			}
			else
			{
				same2g = VISIBLE;
				Main5gSSID = Main2gSSID;
				Main5gPass = Main2gPass;
				Main5gType = Main2gType;
			}
		}

		private bool _UseGuestCheckbox;
		/// <summary>
		/// Turning it off empties the guest SSID and password on both bands through their setters,
		/// which runs their checks, before the flag is stored; the types are left as they are.
		/// </summary>
		public bool  UseGuestCheckbox
		{
			get{ return _UseGuestCheckbox; }
			set{
				if( _UseGuestCheckbox == value ){ return; }
				if( value == false )
				{
					Guest2gSSID = "";
					Guest2gPass = "";
					Guest5gSSID = "";
					Guest5gPass = "";
				}
				_UseGuestCheckbox = value;
				RaisePropertyChanged("UseGuestCheckbox");
			}
		}
	}
}
