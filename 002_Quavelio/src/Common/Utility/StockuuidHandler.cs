/*
 * Makes and checks 12-character stock IDs: two random capital letters from A to Z followed by ten
 * random digits, for example "AB1234567890".
 */
using NanoidDotNet;
using System;
using System.Linq;

namespace Quavelio.Common.Utility
{
    public class StockuuidHandler
    {
        private const int LetterCount = 2;
        private const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        private const int DigitCount = 10;
        private const string Digits = "1234567890";
        #region Getters

        public static string getStockuuid()
        {
            return Nanoid.Generate(Letters, LetterCount) + Nanoid.Generate(Digits, DigitCount);
        }
        #endregion



        #region Checker
        public static bool checkStockuuid(String stockuuid)
        {
            if (string.IsNullOrEmpty(stockuuid) || stockuuid.Length != LetterCount + DigitCount)
                return false;

            // The two leading characters are checked one at a time against A to Z, so lower-case
            // letters fail.
            bool checkEng = Letters.Contains(stockuuid.Substring(0, 1)) && Letters.Contains(stockuuid.Substring(1, 1));
            // Every one of the ten remaining characters must be a digit.
            bool checkNumber = stockuuid.Substring(LetterCount, DigitCount).All(c => Digits.Contains(c));

            return checkEng && checkNumber;
        }

        #endregion
    }
}
