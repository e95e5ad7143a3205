/*
 * Shows the upload error message, which is taken from context.dialogMsg in the constructor. It
 * also offers a question command whose action does nothing here, so subclasses can override it.
 */
using System;
using Livet.Commands;
using MileRa.Apis;
using MileRa.Utility;

namespace MileRa.ViewModels.Setup
{
    public class UploadErrorViewModelBase : ViewModelBase
    {
        private ViewModelCommand _QuestionCommand;
        public ViewModelCommand QuestionCommand
        {
            get
            {
                if (_QuestionCommand == null)
                {
                    // Created on first access and reused after that. CanQuestion always allows it
                    // to run.
                    _QuestionCommand = new ViewModelCommand(Question, CanQuestion);
                }
                return _QuestionCommand;
            }
        }

        /// <summary>
        /// Subclasses override this to act on the question command.
        /// </summary>
        public virtual void Question() { }

        public Boolean CanQuestion()
        {
            return true;
        }

        public UploadErrorViewModelBase(Context context)
        {
            this.context = context;

            Msg = context.dialogMsg;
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
