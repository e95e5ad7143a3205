/*
 * Funnels log calls to a single NLog logger and prefixes each message with a quoted description of
 * the calling method and a comma, so an entry reads like "Void Worker.Run(Int32)",message.
 * GetMethodInfo finds the caller by walking the stack, and each public method calls it directly.
 * Info and debug messages are dropped while the shared debug flag is false, but fatal, error and
 * warn messages are always passed on. Every write happens inside a lock on the logger.
 */
using System;
using System.Diagnostics;
using NLog;

namespace MileRa.Utility
{
    /// <summary>
    /// ロガー
    /// </summary>
    public class XLog
    {
        /// <summary>
        /// Every method writes through this one logger, which also serves as the lock object.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This is read once when the class is initialized, so later changes to the NLog
        /// configuration do not update it; only the IsDebugEnabled setter does.
        /// </summary>
        private static bool isDebugEnabled = logger.IsDebugEnabled;

        /// <summary>
        /// デバッグの有効を取得・設定する
        /// </summary>
        /// <value>
        ///   <c>true</c> 有効; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDebugEnabled
        {
            get { return isDebugEnabled;}
            set { isDebugEnabled = value;}
        }

        /// <summary>
        /// フェイタル
        /// </summary>
        /// <param name="message"></param>
        public static void f(string message)
        {
            lock (logger)
            {
                logger.Fatal(string.Format("\"{0}\",{1}", GetMethodInfo(), message));
            }
        }

        /// <summary>
        /// フェイタル
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public static void f(string message, Exception ex)
        {
            lock (logger)
            {
                // Unlike the error and warning overloads, this hands the exception object itself
                // to NLog rather than only its stack trace.
                logger.Fatal(string.Format("\"{0}\",{1}", GetMethodInfo(), message), ex);
            }
        }

        /// <summary>
        /// エラー
        /// </summary>
        /// <param name="message"></param>
        public static void e(string message)
        {
            lock (logger)
            {
                logger.Error(string.Format("\"{0}\",{1}", GetMethodInfo(), message));
            }
        }

        /// <summary>
        /// エラー
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public static void e(string message, Exception ex)
        {
            lock (logger)
            {
                // Only the stack trace is appended after a newline, so the exception's message and
                // type are not written.
                logger.Error(string.Format("\"{0}\",{1}", GetMethodInfo(), message + Environment.NewLine + ex.StackTrace));
            }
        }

        /// <summary>
        /// ワーニング
        /// </summary>
        /// <param name="message"></param>
        public static void w(string message)
        {
            lock (logger)
            {
                logger.Warn(string.Format("\"{0}\",{1}", GetMethodInfo(), message));
            }
        }

        /// <summary>
        /// ワーニング
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public static void w(string message, Exception ex)
        {
            lock (logger)
            {
                logger.Warn(string.Format("\"{0}\",{1}", GetMethodInfo(), message + Environment.NewLine + ex.StackTrace));
            }
        }

        /// <summary>
        /// インフォメーション
        /// </summary>
        /// <param name="message"></param>
        public static void i(string message)
        {
            // The debug flag gates info as well, so turning it off silences both info and debug.
            if (!isDebugEnabled) return;

            lock (logger)
            {
                logger.Info(string.Format("\"{0}\",{1}", GetMethodInfo(), message));
            }
        }

        /// <summary>
        /// デバッグ
        /// </summary>
        /// <param name="message"></param>
        public static void d(string message)
        {
            if (!isDebugEnabled) return;

            lock (logger)
            {
                logger.Debug(string.Format("\"{0}\",{1}", GetMethodInfo(), message));
            }
        }

        /// <summary>
        /// エラー出力
        /// </summary>
        /// <param name="ex"></param>
        public static void OutputError(Exception ex)
        {
            // Logged here rather than through e, so that frame 2 is the caller of OutputError.
            lock (logger)
            {
                logger.Error(string.Format("\"{0}\",{1}", GetMethodInfo(), "Exception" + Environment.NewLine + ex.StackTrace));
            }
        }

        /// <summary>
        ///  getMethodInfo
        /// </summary>
        /// <returns></returns>
        private static string GetMethodInfo()
        {
            string info = null;

            StackTrace trace = new StackTrace(false);
            // Frame 0 is this method and frame 1 is the XLog method that called it, so frame 2 is
            // the user's code; routing the call through any extra helper would shift the frames
            // and report the wrong method.
            StackFrame frame = trace.GetFrame(2);
            string classname = frame.GetMethod().ReflectedType.FullName;
            string methodname = frame.GetMethod().ToString();
            if (classname != null && classname.Length > 0)
            {
                string returnType = string.Empty;
                string methodsignature = string.Empty;
                // MethodBase.ToString gives text such as "Void Run(Int32)", which is split at the
                // first space into "Void " and "Run(Int32)"; if there is no space, both parts stay
                // empty.
                int idx = methodname.IndexOf(' ');
                if (idx != -1)
                {
                    returnType = methodname.Substring(0, idx + 1);
                    methodsignature = methodname.Substring(idx + 1);
                }

               string tmpclassname = classname;
                // Keeps only the simple class name, so "App.Jobs.Worker" becomes "Worker" and the
                // result is "Void Worker.Run(Int32)".
                int idx2 = classname.LastIndexOf(".");
                if (idx2 != -1)
                {
                    tmpclassname = classname.Substring(idx2 + 1);
                }
                info = String.Format("{0}{1}.{2}", returnType, tmpclassname, methodsignature);
            }
            else
            {
                info = methodname;
            }
            return info;
        }

    }
}
