using NanoidDotNet;
using System;
using System.Linq;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// Makes and checks 12-character stock codes: two capital letters followed by ten digits.
    /// </summary>
    public class StockuuidHandler
    {
        private const int DefaultSize1 = 2;
        private const string DefaultAlphabet1 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        private const int DefaultSize2 = 10;
        private const string DefaultAlphabet2 = "1234567890";
        #region Getters

        public static string getStockuuid()
        {
            // Parts are generated separately so letters and digits never mix, e.g. "QX0481736259".
            // Leading zeros are kept since it is a string.
            return Nanoid.Generate(DefaultAlphabet1, DefaultSize1) + Nanoid.Generate(DefaultAlphabet2, DefaultSize2);
        }
        #endregion



        #region Checker
        public static bool checkStockuuid(String stockuuid)
        {
            if (string.IsNullOrEmpty(stockuuid) || stockuuid.Length != 12)
                return false;

            // Letters are checked one by one because Contains on a substring would also pass a run
            // like "AB".
            bool checkEng = DefaultAlphabet1.Contains(stockuuid.Substring(0, 1)) && DefaultAlphabet1.Contains(stockuuid.Substring(1, 1));
            bool checkNumber = stockuuid.Substring(2, DefaultSize2).All(c => DefaultAlphabet2.Contains(c));

            return checkEng && checkNumber;
        }

        #endregion
    }
}
