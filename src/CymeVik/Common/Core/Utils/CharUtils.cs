/*
 * Public static fields holding common control and whitespace characters built from their codes: 13
 * carriage return, 0 null, 10 line feed (also as a string), 32 space and 9 tab.
 */
using System;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Utilities for working with characters.
    /// </summary>
    public static class CharUtils
    {
        #region Public Common Static Characters

        public static char CarriageReturnChar = Convert.ToChar(13);

        public static char NullChar = Convert.ToChar(0);

        public static char NewLineChar = Convert.ToChar(10);

        public static string NewLineString = Convert.ToChar(10).ToString();

        public static char SpaceChar = Convert.ToChar(32);

        public static char TabChar = Convert.ToChar(9);

        #endregion
    }
}
