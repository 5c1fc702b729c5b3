using System;
using System.Linq;

namespace DaltaFen.Stripe
{
    public class CreditCard
    {
        public string CardNumber { get; set; }
        /// <summary>MM/YY as typed.</summary>
        public string ExpirationDate { get; set; }
        public string Cvv { get; set; }
        public string Month { get; set; }
        /// <summary>Four digits.</summary>
        public string Year { get; set; }
        public string HolderName { get; set; }
        public string ClubPublishableKey { get; set; }

        /// <summary>
        /// True when the number passes the Luhn check, Month and Year name a month that has not
        /// ended, and the CVV has 3 or 4 digits.
        /// </summary>
        public bool VerifyCreditCardInfo()
        {
            var number = (CardNumber ?? "").Replace(" ", "");
            if (number.Length < 12 || number.Length > 19 || !number.All(char.IsDigit))
                return false;
            var sum = 0;
            for (var i = 0; i < number.Length; i++)
            {
                var digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            if (sum % 10 != 0)
                return false;

            if (!int.TryParse(Month, out var month) || month < 1 || month > 12 || !int.TryParse(Year, out var year))
                return false;
            var today = DateTime.Today;
            if (year < today.Year || (year == today.Year && month < today.Month))
                return false;

            return Cvv != null && (Cvv.Length == 3 || Cvv.Length == 4) && Cvv.All(char.IsDigit);
        }
    }
}
