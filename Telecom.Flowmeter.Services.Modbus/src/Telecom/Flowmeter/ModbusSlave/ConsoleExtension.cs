/*
 * Writes coloured console messages through a static pause gate shared by all callers. Pause hands
 * out a single token, and while it is held, writes that pass no token are dropped; only writes
 * carrying the matching token are printed. Resume lifts the pause only for that same token. Each
 * writer sets its colour, prints one line, and resets the colour.
 */
using System;
using System.IO.Ports;

namespace Telecom.Flowmeter.ModbusSlave
{
    static class ConsoleExtension
    {
        static private Object _token;
        static private Boolean _isPause;


        /// <summary>
        /// A second call while paused returns null. A null token can neither resume the pause nor
        /// print while paused.
        /// </summary>
        public static object Pause()
        {
            if (_isPause)
            {
                return null;
            }
            _token = new object();
            _isPause = true;
            return _token;
        }

        public static void Resume(object token)
        {
            if (!_isPause)
            {
                return;
            }
            // Tokens are compared by reference, so only the exact object returned by Pause ends
            // the pause. Any other token leaves the state unchanged.
            if (token == _token)
            {
                _token = null;
                _isPause = false;
            }
        }

        public static Boolean IsPause { get { return _isPause; } }

        public static void WriteError(String message, object token = null)
        {
            if (_isPause && token == null)
            {
                return;
            }
            // When not paused, _token is null, so only calls with no token print. A stale token
            // kept after Resume makes the write print nothing.
            if (_token == token)
            {
                if (Console.ForegroundColor != ConsoleColor.Red)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                }
                Console.WriteLine(message);
                // Restores the default colours so the next line, including other console output,
                // is not left in red.
                Console.ResetColor();
            }
        }
        public static void WriteError(Exception ex, object token = null)
        {
            if (_isPause && token == null)
            {
                return;
            }
            if (_token == token)
            {
                if (Console.ForegroundColor != ConsoleColor.Red)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                }
                Console.WriteLine(ex.Message);
                Console.ResetColor();
            }
        }
        public static void WriteWarning(Exception ex, object token = null)
        {
            if (_isPause && token == null)
            {
                return;
            }
            if (_token == token)
            {
                if (Console.ForegroundColor != ConsoleColor.Cyan)
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                }
                Console.WriteLine(ex.Message);
                Console.ResetColor();
            }
        }
        public static void WriteWarning(String message, object token = null)
        {
            if (_isPause && token == null)
            {
                return;
            }

            if (_token == token)
            {
                if (Console.ForegroundColor != ConsoleColor.Cyan)
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                }
                Console.WriteLine(message);
                Console.ResetColor();
            }
        }
        public static void WriteInfo(String message, object token = null)
        {
            if (_isPause && token == null)
            {
                return;
            }
            if (_token == token)
            {
                // Resets first so an info line always prints in the default colour.
                Console.ResetColor();
                Console.WriteLine(message);
            }
        }
        public static void WriteSuccess(String message, object token = null)
        {
            if (_isPause && token == null)
            {
                return;
            }
            if (_token == token)
            {
                if (Console.ForegroundColor != ConsoleColor.Green)
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                }
                Console.WriteLine(message);
                // Restores the default colours after the green line.
                Console.ResetColor();
            }
        }
    }
}
