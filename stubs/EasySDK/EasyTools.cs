// Stand-in for the native dialog SDK (EasySDK): prints the dialog and reads the answer as a line
// of standard input: "ok" answers ok, any other line cancel; at the end of input there is no answer.
using System;

namespace EasySDK
{
    public static class EasyTools
    {
        public static void ShowDialog(bool modal, string title, string message, string okText, string cancelText, Action<string> callback)
        {
            Console.WriteLine("[dialog] " + title + ": " + message + " [" + okText + "] [" + cancelText + "]");
            string line = Console.In.ReadLine();
            if (line == null)
                return;
            callback(line.Trim() == "ok" ? "ok" : "cancel");
        }
    }
}
