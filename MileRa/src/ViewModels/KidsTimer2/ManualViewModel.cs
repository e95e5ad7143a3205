/*
 * Supplies the image path, instruction text and footer back and next pages for one step of the
 * device-connection manual. The step is chosen once, at construction, from context.current. Three
 * three-step sequences and one single-step page share the same pattern. A first step goes back to
 * KidsTimer2_AddDevice, a middle step links to its neighbours, and a last step moves on to
 * KidsTimer2_WpsStart. The image and text properties raise change notifications so the bound page
 * updates.
 */
using System;
using MileRa.ViewModels.Validation;
using MileRa.Apis;
using MileRa.Utility;
using System.Windows;
using System.Windows.Controls;

namespace MileRa.ViewModels.KidsTimer2
{
	public class ManualViewModel : ViewModelBase {

		/// <summary>
		/// Pack URI prefix for images compiled into the MileRa assembly. Each case appends a file
		/// name, so ResourcePath + "manual_vita_02.png" gives
		/// "/MileRa;component/Resources/manual_vita_02.png".
		/// </summary>
		private const String ResourcePath = "/MileRa;component/Resources/";
		/// <summary>
		/// Instruction texts for each step's image, one constant per step. The ones that begin with
		/// \r\n start one line lower when shown.
		/// </summary>
		private const String manual_3ds_01 = 
			"\r\n1.（本体設定）→（インターネット設定）→（インターネット接続設定）をタッチします。\r\n" + 
			"2.接続先の登録をタッチします。";
		private const String manual_3ds_02 =
			"3.「おねがいする」をタッチします。\r\n" +
			"4. 以下のメッセージが表示されます。\r\n\r\n" +
			"どこでインターネットに接続しますか？\r\n" +
			"➜「自宅で接続」をタッチします。\r\n\r\n" +
			"ご自宅に「インターネット接続環境」はありますか？\r\n" +
			"➜「はい」をタッチします。\r\n\r\n" +
			"「無線アクセスポイント」をお待ちですか？\r\n" +
			"➜「はい」をタッチします。";
		private const String manual_3ds_03 = 
			"5. 「WPS」をタッチします。\r\n" +
			"6. 「プッシュボタンによる接続］をタッチします。";

		private const String manual_wiiu_01 =
			"\r\n1. ゲームパッドの画面に「Wii Uメニュー」を表示し、「本体設定」→「インターネット」の順にタッチします。\r\n" +
			"2. 「おすすめの接続方法を診断する」をタッチします。";
		private const String manual_wiiu_02 =
			"\r\n3. 以下のメッセージが表示されます。\r\n\r\n" +
			"インターネットをご自宅で利用しますか\r\n" +
			"➜「はい」をタッチします。\r\n\r\n" +
			"無線LANアクセスポイントをお持ちですか\r\n" +
			"➜「はい」をタッチします。\r\n" +
			"4.「WPS」をタッチします。";
		private const String manual_wiiu_03 = 
			"\r\n5.本アプリの「WPS」ボタンを押します。\r\n" +
			"6.「プッシュボタンで設定」をタッチします。";

		private const String manual_vita_01 = 
			"1.ホーム画面の「設定」 → 「はじめる」 → 「ネットワーク」 → 「Wi-Fi設定」をタップします。";
		private const String manual_vita_02 = 
			"2.接続先のリストが表示されたら、下方向へスライドさせ、「WPS」をタップします。";
		private const String manual_vita_03 = 
			"3.本アプリの「WPS」ボタンを押します。";

		private const String manual_android = 
			"1.設定から「Wi-Fi」設定の画面に移動し、画面左下にあるWPSマークをタップします。\r\n ※ 機種によって、表示が異なります。";

		private String _image;
		public String image {
			get { return _image; }
			// An equal value returns early, so bindings are not notified when nothing has changed.
			set {
				if (_image == value)
					return;
				_image = value;
				RaisePropertyChanged("image");
			}
		}

		private String _text;
		public String text {
			get { return _text; }
			set {
				if (_text == value)
					return;
				_text = value;
				RaisePropertyChanged("text");
			}
		}

		/// <summary>
		/// The context and resource must be stored before Initialize runs, because setManual reads
		/// context.current and writes to resource.Footer.
		/// </summary>
		public ManualViewModel(Context context){
			this.context = context;
			this.resource = R.get(this);
			Initialize();
		}
		public void Initialize() {
			setManual();
		}
		private void setManual() {
			// The wifi cases use the manual_wiiu_* images and strings. There is no default, so an
			// unlisted page type leaves image and text null and the footer pages unchanged.
			switch (context.current) {
					//IEEE(不問)
				case PageType.KidsTimer2_Manual_wifi1:
					image = ResourcePath + "manual_wiiu_01.png";
					text = manual_wiiu_01;
					resource.Footer.PrevPage = PageType.KidsTimer2_AddDevice;
					resource.Footer.NextPage = PageType.KidsTimer2_Manual_wifi2;
					break;
				case PageType.KidsTimer2_Manual_wifi2:
					image = ResourcePath + "manual_wiiu_02.png";
					text = manual_wiiu_02;
					resource.Footer.PrevPage = PageType.KidsTimer2_Manual_wifi1;
					resource.Footer.NextPage = PageType.KidsTimer2_Manual_wifi3;
					break;
				case PageType.KidsTimer2_Manual_wifi3:
					image = ResourcePath + "manual_wiiu_03.png";
					text = manual_wiiu_03;
					resource.Footer.PrevPage = PageType.KidsTimer2_Manual_wifi2;
					// WpsStartViewModel reads context.last and maps KidsTimer2_Manual_wifi3, _3ds3
					// and _vita3 to device types. These last steps are the pages that mapping
					// expects.
					resource.Footer.NextPage = PageType.KidsTimer2_WpsStart;
					break;
				//3DS
				case PageType.KidsTimer2_Manual_3ds1:
					image = ResourcePath + "manual_3ds_01.png";
					text = manual_3ds_01;
					resource.Footer.PrevPage = PageType.KidsTimer2_AddDevice;
					resource.Footer.NextPage = PageType.KidsTimer2_Manual_3ds2;
					break;
				case PageType.KidsTimer2_Manual_3ds2:
					image = ResourcePath + "manual_3ds_02.png";
					text = manual_3ds_02;
					resource.Footer.PrevPage = PageType.KidsTimer2_Manual_3ds1;
					resource.Footer.NextPage = PageType.KidsTimer2_Manual_3ds3;
					break;
				case PageType.KidsTimer2_Manual_3ds3:
					image = ResourcePath + "manual_3ds_03.png";
					text = manual_3ds_03;
					resource.Footer.PrevPage = PageType.KidsTimer2_Manual_3ds2;
					resource.Footer.NextPage = PageType.KidsTimer2_WpsStart;
					break;
				//Vita
				case PageType.KidsTimer2_Manual_vita1:
					image = ResourcePath + "manual_vita_01.png";
					text = manual_vita_01;
					resource.Footer.PrevPage = PageType.KidsTimer2_AddDevice;
					resource.Footer.NextPage = PageType.KidsTimer2_Manual_vita2;
					break;
				case PageType.KidsTimer2_Manual_vita2:
					image = ResourcePath + "manual_vita_02.png";
					text = manual_vita_02;
					resource.Footer.PrevPage = PageType.KidsTimer2_Manual_vita1;
					resource.Footer.NextPage = PageType.KidsTimer2_Manual_vita3;
					break;
				case PageType.KidsTimer2_Manual_vita3:
					image = ResourcePath + "manual_vita_03.png";
					text = manual_vita_03;
					resource.Footer.PrevPage = PageType.KidsTimer2_Manual_vita2;
					resource.Footer.NextPage = PageType.KidsTimer2_WpsStart;
					break;
				//Other
				case PageType.KidsTimer2_Manual_other:
					// The single catch-all page goes from device selection straight to WPS start.
					// WpsStartViewModel reports it with type "Other".
					image = ResourcePath + "manual_android.png";
					text = manual_android;
					resource.Footer.PrevPage = PageType.KidsTimer2_AddDevice;
					resource.Footer.NextPage = PageType.KidsTimer2_WpsStart;
					break;
			}
		}
	}
}
