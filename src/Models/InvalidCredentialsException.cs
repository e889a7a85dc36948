/*
 * Logon throws this on an HTTP 401; the connection manager logs it and keeps retrying, unlike the
 * 403 case.
 */
using System;

namespace MarketDataService.Models
{
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException()
        {
        }

        public InvalidCredentialsException(string message) : base(message)
        {
        }

        public InvalidCredentialsException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
