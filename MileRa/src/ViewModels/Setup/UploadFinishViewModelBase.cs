/*
 * Shows the completion message taken from context.dialogMsg in the constructor. CanBack returns
 * false, so the page offers no way back.
 */
using System;
using System.Windows;
using MileRa.Utility;

namespace MileRa.ViewModels.Setup
{
    public class UploadFinishViewModelBase : ViewModelBase
    {
        public UploadFinishViewModelBase(Context context)
        {
            this.context = context;
            Msg = context.dialogMsg;
        }

        public override Boolean CanBack()
        {
            return false;
        }

        private String _Msg = null;

        public String Msg
        {
            get { return _Msg; }
            set
            {
                if (_Msg == value) return;
                _Msg = value;
                RaisePropertyChanged("Msg");
            }
        }

    }
}
