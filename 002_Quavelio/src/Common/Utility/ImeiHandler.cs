using System.Linq;

namespace Quavelio.Common.Utility
{
    public class ImeiHandler
    {
        /// <summary>
        /// IMEI는 숫자 15자리이고 마지막 자리는 Luhn 검증번호
        /// </summary>
        public static bool CheckImei(string imei)
        {
            if (string.IsNullOrEmpty(imei) || imei.Length != 15 || !imei.All(c => c >= '0' && c <= '9'))
                return false;

            int sum = 0;
            for (int i = 0; i < 15; i++)
            {
                int digit = imei[i] - '0';
                // 오른쪽에서 두 번째 자리부터 한 자리씩 건너 두 배
                if (i % 2 == 1)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }
}
