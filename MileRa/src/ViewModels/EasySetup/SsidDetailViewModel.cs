/*
 * Sets the page's video path and points the footer's previous page at the WAN page that matches
 * the pending connection type.
 */
using static MileRa.Apis.ApiValues;

namespace MileRa.ViewModels.EasySetup
{
    public class SsidDetailViewModel: ViewModelBase
	{
		private string _movie;

		public SsidDetailViewModel(Context context)
		{
			this.context = context;
			resource = R.get(this);
			Initialize();
		}

		public void Initialize()
		{
			movie = "Movie/04ssid.wmv";
			SetFooter();
		}

		/// <summary>
		/// PPPoE goes back to the PPPoE page and DHCP to the DHCP page. Every other type goes to
		/// the static page. Nothing changes when there are no resources.
		/// </summary>
		public void SetFooter()
		{
			if (resource == null)
			{
				return;
			}
			R.Values r = resource;
			RouterDetail temp = context.session.temp;
			switch (temp.type)
			{
				case WanType.PPPOE:
				r.Footer.PrevPage = PageType.Easy_WanPPPoE;
				break;

				case WanType.DHCP:
				r.Footer.PrevPage = PageType.Easy_WanDHCP;
				break;

				default:
				r.Footer.PrevPage = PageType.Easy_WanStatic;
				break;
			}
		}

		public string movie
		{
			get{ return _movie; }
			set
			{
				if( _movie == value ){	return; }
				_movie = value;
				RaisePropertyChanged("movie");
			}
		}
	}
}
