using System.Windows;
using MileRa.Apis.ApiValues;
using MileRa.Utility;
using Livet;
using Livet.Commands;
using Livet.EventListeners;
using Livet.Messaging;
using Livet.Messaging.Windows;
using MileRa.Models;
using MileRa.ViewModels;

namespace MileRa.ViewModels.EasySetup {
    /// <summary>
    /// Upload-finished page. All of its behaviour comes from UploadFinishViewModelBase.
    /// </summary>
    public class UploadFinishViewModel : MileRa.ViewModels.Setup.UploadFinishViewModelBase {
        public UploadFinishViewModel(Context context) : base(context) {
            resource = R.get(this);
        }
    }
}
