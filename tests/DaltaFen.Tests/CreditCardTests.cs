/*
 * Checks CreditCard.VerifyCreditCardInfo on cards built in memory, with no server or app. One
 * accepted case per card length, then refused cases for the number, the expiry and the CVV in
 * turn.
 */
using System;
using DaltaFen.Stripe;
using Xunit;

namespace DaltaFen.Tests
{
    public class CreditCardTests
    {
        static CreditCard Card(string number, string month, string year, string cvv) =>
            new CreditCard { CardNumber = number, Month = month, Year = year, Cvv = cvv };

        [Fact]
        public void VerifyCreditCardInfo_accepts_a_good_card_and_refuses_a_bad_number_expiry_or_cvv()
        {
            // The years are worked out from today's date, so the future and past expiry cases hold
            // whenever the test runs.
            var nextYear = (DateTime.Today.Year + 1).ToString();
            var lastYear = (DateTime.Today.Year - 1).ToString();

            Assert.True(Card("4242424242424242", "12", nextYear, "123").VerifyCreditCardInfo());
            // The 15-digit number passes with a four-digit CVV, next to the 16-digit number with a
            // three-digit one.
            Assert.True(Card("378282246310005", "01", nextYear, "1234").VerifyCreditCardInfo());

            // Changing only the last digit of the accepted number must fail, as must a short
            // number, one with a letter, or null.
            Assert.False(Card("4242424242424241", "12", nextYear, "123").VerifyCreditCardInfo());
            Assert.False(Card("42424242", "12", nextYear, "123").VerifyCreditCardInfo());
            Assert.False(Card("4242x24242424242", "12", nextYear, "123").VerifyCreditCardInfo());
            Assert.False(Card(null, "12", nextYear, "123").VerifyCreditCardInfo());

            // The expiry fails for last year, for month 13 or for an empty month. The CVV fails
            // with two digits, with a letter or with null.
            Assert.False(Card("4242424242424242", "12", lastYear, "123").VerifyCreditCardInfo());
            Assert.False(Card("4242424242424242", "13", nextYear, "123").VerifyCreditCardInfo());
            Assert.False(Card("4242424242424242", "", nextYear, "123").VerifyCreditCardInfo());

            Assert.False(Card("4242424242424242", "12", nextYear, "12").VerifyCreditCardInfo());
            Assert.False(Card("4242424242424242", "12", nextYear, "12a").VerifyCreditCardInfo());
            Assert.False(Card("4242424242424242", "12", nextYear, null).VerifyCreditCardInfo());
        }
    }
}
