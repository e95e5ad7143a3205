/*
 * Picks where the easy-setup confirmation page goes next, using the context's router first and the
 * session's router if that is null.
 */
using System.Windows;
using MileRa.Apis;
using static MileRa.Apis.ApiValues;
using MileRa.Utility;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    public class ConfirmationViewModel : MileRa.ViewModels.Setup.ConfirmationViewModelBase {
        public ConfirmationViewModel(Context context) : base(context) {
            resource = R.get(this);
        }
        public override void Next() {
            Router router = context.router != null ? context.router : context.session.router;
            // With no router at all, an error popup saying there is no router information is shown
            // and the flow returns to the splash page.
            if (router == null) {
                PopupViewModel popup = new PopupViewModel(context, PopupViewModel.Level.ERROR, "接続先ルーター情報がありません。");
                popup.Open();
                context.next(PageType.Splash);
                return;
            }
            // Version 1 routers go straight to the upload page; the later test also sends any
            // other router there, since none is null by then.
            if (router != null && router.api.apiVersion() == 1) {
                context.next(PageType.Easy_Upload);
                return;
            }
            IWiFiService wifi = context.wifi;

            if (router != null || (wifi != null && context.wifi.connected(wifi.getSetupSSID()))) {
                context.next(PageType.Easy_Upload);
                return;
            }
            base.Next();
        }
    }
}
