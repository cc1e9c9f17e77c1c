/*
 * Tests whether a string looks like an email address, allowing whitespace around it.
 */
using System;
using System.Text.RegularExpressions;

namespace GUIToolkit.Text
{
    public static class GUITextTool
    {
        public static Boolean IsEmail(string strInput)
        {
            Regex regexObj = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            if (regexObj.IsMatch(strInput))
                return true;
            else
                return false;
        }
    }
}
