/*
 * MyChallengesViewModel catches this exact type, deletes the stored login and opens the login
 * page.
 */
using System;

namespace DaltaFen.Code.Exceptions
{
    public sealed class UnauthorizedRequestException : Exception
    {
        public UnauthorizedRequestException(string message) : base(message)
        {
        }
    }
}
