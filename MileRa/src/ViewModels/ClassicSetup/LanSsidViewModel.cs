/*
 * Edits the station's target network (name, band, encryption type and password) as
 * change-notifying string properties for a setup step. The constructor takes the router and the
 * temporary router detail from the session and fills the band and encryption lists with display
 * names. It then calls Initialize to copy the stored SSID into the properties. Each input setter
 * re-runs validation through setError and asks NextCommand to re-evaluate, and InputError joins
 * the current messages. Save writes the properties back into the same SSID object and assigns it
 * to temp.sta.
 */
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Livet;

using MileRa.Utility;
using MileRa.ViewModels.Validation;
using static MileRa.Apis.ApiValues;
using MileRa.Views;

namespace MileRa.ViewModels.ClassicSetup
{
	public class LanSsidViewModel : ViewModelBase
	{
		//--------------------------------------------------------------- public
		public ObservableSynchronizedCollection<string> WiFiEncryptionTypes { get; set; }
		public ObservableSynchronizedCollection<string> WiFiBands { get; set; }

		//------------------------------------------------------- public funcion
		public LanSsidViewModel(Context context)
		{
			this.context = context;
			this.resource = R.get(this);

			this.router = this.context.session.router;
			this.temp = context.session.temp;

			this.WiFiEncryptionTypes = new ObservableSynchronizedCollection<string>
				(EncryptionTypeHelper.all().Select(a => EncryptionTypeHelper.name(a)));

			this.WiFiBands = new ObservableSynchronizedCollection<string>
				(BandHelper.all().Select(a => BandHelper.name(a)));

			// Must run after router and temp are assigned, because Initialize returns without
			// loading anything while either is null.
			Initialize();
		}

		public void Initialize()
		{
			if (this.router == null)
			{ return; }
			if (this.temp == null)
			{ return; }

			this.apInfo = temp.sta.ssid;
			if (apInfo == null)
			{ return; }

			// The entry matching this literal leaves SSID empty for typing, sets the band to
			// Missing and the encryption to MIXED, and flags IsOtherSSID; any other entry loads
			// its stored values.
			if (apInfo.ssid == "その他")
			{
				this.SSID = "";
				this.Band = BandHelper.name(MileRa.Apis.ApiValues.Band.Missing);
				// Setting EncType here also sets PassEnable and validates the current Password
				// against the chosen type.
				this.EncType = EncryptionTypeHelper.name(EncryptionType.MIXED);
				this.IsOtherSSID = "True";
			}
			else
			{
				this.SSID = apInfo.ssid;
				this.Band = BandHelper.name(apInfo.band);
				this.EncType = EncryptionTypeHelper.name(apInfo.type);
				this.IsOtherSSID = "False";
			}
		}

		override public bool Save()
		{
			// apInfo is the object read from temp.sta, so these writes change it in place before
			// it is stored back. When Initialize returned early there is nothing to store.
			if (apInfo == null)
			{ return false; }
			apInfo.ssid = this.SSID;
			// The encryption type is parsed back from the display name held in the backing field.
			apInfo.type = EncryptionTypeHelper.parse(this._EncType);
			apInfo.band = BandHelper.parse(this.Band);
			apInfo.pass = this.Password;
            this.SaveSSID(this.temp.sta, this.apInfo);
			return true;
		}

		private void SaveSSID(Station sta, SSID ssid)
		{
			sta.ssid = ssid;
		}

		//-------------------------------------------------------------- private
		private Router router;
		private RouterDetail temp;
		private SSID apInfo;

		//------------------------------------------------ public getter / setter
		private string _SSID;
		public string SSID
		{
            get { return this._SSID; }
			set
			{
				if (this._SSID == value)
					return;
				this._SSID = value;
                RaisePropertyChanged("SSID");

                setError("SSID", MileRa.ViewModels.Validation.ValidSSID.GetSSIDErrorMsg(value));
                this.NextCommand.RaiseCanExecuteChanged();
			}
		}

		private string _Password;
		public string Password
		{
			get { return _Password; }
			set
			{
				if (_Password == value)
					return;
				_Password = value;
				RaisePropertyChanged("Password");

                this.checkPass(value, this.EncType, "Password");
                this.NextCommand.RaiseCanExecuteChanged();
			}
		}

		private string _Band;
		public string Band
		{
			get { return _Band; }
			set
			{
				if (_Band == value)
					return;
				_Band = value;
				RaisePropertyChanged("Band");
			}
		}

		private string _EncType;
		public string EncType
		{
			get { return _EncType; }
			set
			{
				// A null choice is stored as the NoValue display name, so later parse calls
				// receive a name rather than null.
				if (value == null)
				{
					value = EncryptionTypeHelper.name(EncryptionType.NoValue);
				}
				if (_EncType == value)
					return;
				_EncType = value;
				RaisePropertyChanged("EncType");
                // The password error is recomputed because GetPasswdErrMsg depends on the
                // encryption type as well as the text.
                this.checkPass(Password, value, "Password");
				if (EncryptionTypeHelper.parse(value) == EncryptionType.None)
				{
					// _EncType is already updated, so the Password setter this triggers validates
					// the empty password against None; if Password is already empty, the setter
					// returns early and skips that check.
					Password = "";
					this.PassEnable = "False";
				}
				else
				{
					this.PassEnable = "True";
				}

                this.NextCommand.RaiseCanExecuteChanged();
			}
		}

		private string _PassEnable;
		public string PassEnable
		{
			get { return _PassEnable; }
			set
			{
				if (_PassEnable == value)
					return;
				_PassEnable = value;
				RaisePropertyChanged("PassEnable");
			}
		}

		private string _IsOtherSSID;
		public string IsOtherSSID
		{
			get { return _IsOtherSSID; }
			set
			{
				if (_IsOtherSSID == value)
					return;
				_IsOtherSSID = value;
				RaisePropertyChanged("IsOtherSSID");
			}
		}

		public string _InputError;
		/// <summary>
		/// Replaces the error stored under name with the message for value under the type parsed
		/// from the display name in type.
		/// </summary>
		private void checkPass(string value, string type, string name)
		{
            var enc = EncryptionTypeHelper.parse(type);
			setError(name , ValidSSID.GetPasswdErrMsg(value, enc));            
		}

		public string InputError
		{

			get
			{
                // Every read of InputError also makes NextCommand re-query whether it can run.
                this.NextCommand.RaiseCanExecuteChanged();

                // Only non-empty messages are kept; with errors "a" and "b" the result is
                // "a\r\nb", and with none it is "".
                var errors = _errors.Where(a => !StringUtil.IsEmpty(a.Value)).Select(a => a.Value).ToList();
                if (!errors.IsEmpty())
                {
                    return string.Join("\r\n", errors);
                }
                return "";
            }
		}
	}
}
