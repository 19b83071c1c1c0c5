/*
 * Makes a new id: a GUID written as 32 hex digits, no hyphens.
 */
using System;

namespace Obmero
{
    public static class dbHelper
    {
        public static string GetID()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
