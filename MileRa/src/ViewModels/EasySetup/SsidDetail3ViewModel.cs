
/*
 * Gives a page its video path, set once at construction; the movie setter raises a change
 * notification only when the value differs.
 */
namespace MileRa.ViewModels.EasySetup
{
    public class SsidDetail3ViewModel: ViewModelBase
	{
		private string _movie;

		public SsidDetail3ViewModel(Context context)
		{
			this.context = context;
			resource = R.get(this);
			Initialize();
		}

		public void Initialize()
		{
			movie = "Movie/04ssid.wmv";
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
