/*
 * Loads the last diagnosis error from a text file in the application folder and exposes it as one
 * bindable value. The constructor stores the context, fetches resources and runs Initialize.
 * Initialize scans the file line by line for four label prefixes and copies the text after each
 * prefix into a private field. It then packs the four fields into DiagError. Any exception while
 * reading is logged and swallowed, leaving DiagError as it was.
 */
using System;
using System.Collections.Generic;
using MileRa.Utility;
using MileRa.Apis;
using System.IO;

namespace MileRa.ViewModels.Top
{
    public class DiagnoseViewModel : ViewModelBase
    {
        public class DiagErrorValue
        {
            public string Message { get; set; }
            public string Code { get; set; }
            public string Date { get; set; }
            public string Mac { get; set; }
        }

        #region Bind properties
        /// <summary>
        /// Stays null until a read succeeds, so bindings must cope with a missing value.
        /// </summary>
        public DiagErrorValue DiagError { get; set; }
        #endregion

        #region Private valiables
        /// <summary>
        /// Filled by Initialize and never reset, so a second call keeps earlier values for labels
        /// the file no longer contains.
        /// </summary>
        private string errCode;
        private string errMsg;
        private string mac;
        private string errDate;
        #endregion

        public DiagnoseViewModel(Context context)
        {
            this.context = context;
            resource = R.get(this);
            Initialize();
        }

        /// <summary>
        /// Initialize data
        /// </summary>
        public void Initialize()
        {
            try
            {
                IEnumerable<String> linesInFile = File.ReadLines(PathUtil.CombineApplicationPath(ApiValues.DiagnoseErrorFile));
                foreach (String line in linesInFile)
                {
                    // Labels are tested in this order and only the first match applies to a line;
                    // a later line with the same label overwrites the earlier value.
                    if (line.StartsWith(ApiValues.DiagLableMessage))
                    {
                        String label = ApiValues.DiagLableMessage;
                        // A line that is only the label leaves the field unchanged; for the label
                        // followed by "E01", Substring yields "E01".
                        if (line.Length > label.Length)
                        {
                            this.errMsg = line.Substring(label.Length);
                        }
                    }
                    else if (line.StartsWith(ApiValues.DiagLableCode))
                    {
                        String label = ApiValues.DiagLableCode;
                        if (line.Length > label.Length)
                        {
                            this.errCode = line.Substring(label.Length);
                        }
                    }
                    else if (line.StartsWith(ApiValues.DiagLableDate))
                    {
                        String label = ApiValues.DiagLableDate;
                        if (line.Length > label.Length)
                        {
                            this.errDate = line.Substring(label.Length);
                        }
                    }
                    else if (line.StartsWith(ApiValues.DiagLableMac))
                    {
                        String label = ApiValues.DiagLableMac;
                        if (line.Length > label.Length)
                        {
                            this.mac = line.Substring(label.Length);
                        }
                    }
                }
                this.DiagError = new DiagErrorValue { Message = errMsg, Code = errCode, Date = errDate, Mac = mac };
            }
            catch (Exception ex)
            {
                XLog.d(ex.Message);
                XLog.d(ex.StackTrace);
            }
        }
    }
}
