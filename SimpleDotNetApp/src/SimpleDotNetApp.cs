// Simple .NET applicaiton to write a file indicating thet
// this version of Mono or .NET has been installed.
// The .exe can be run fromm a native application to check
// that .NET is installed and working before a more sophisticated
// app that requires that you must install .NET in order to
// operate.

using System.IO;
using System.Text;

public class SimpleDotNetApp
{
    public static int Main(string[] args)
    {
        // The relative path resolves against the working directory; FileMode.Create overwrites any
        // previous marker so a stale file is replaced.
        FileStream fs = new FileStream("checkDotNet.tmp", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs, new ASCIIEncoding());

        sw.Write(".NET is installed.\n");

        // Closing the writer flushes the buffered text; without it the file could stay empty.
        sw.Close();
        fs.Close();

        return 0;
    }
}
