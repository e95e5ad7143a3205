using System;

namespace MileRa.Apis
{
    /// <summary>
    /// 用途：サンプル用 クラス
    /// </summary>
    public class Class1
    {
        /// <summary>
        /// 用途： sample
        /// </summary>
        /// <returns></returns>
        public static String say(){
            // Returns a fixed string. It reads and keeps no state.
            return "Hello";
        }
    }
}
