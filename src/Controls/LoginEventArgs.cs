/*
 * Carries an eLoginResult with a login event; the parameterless constructor defaults it to Closed.
 */
using System;

namespace DraneLia.Controls
{
    public class LoginEventArgs : EventArgs
    {
        public LoginEventArgs()
        {
            LoginResult = eLoginResult.Closed;
        }

        public LoginEventArgs(eLoginResult loginResult)
        {
            LoginResult = loginResult;
        }

        public eLoginResult LoginResult { get; set; }
    }
}
