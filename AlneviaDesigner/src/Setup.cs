/*
 * Holds the program's shared static state: form and preview-control references, command-line
 * arguments, a debug flag, an install directory, resource file names and document titles. It also
 * offers helpers that append debug text to a file and save bitmaps through GDI+ encoders. Every
 * member is public static, so all callers read and write the same values. WriteDebugLog reads
 * debugOutput and InstallDirectory on each call, so both must be set before logging is wanted.
 * Both save helpers get their codec from GetEncoderInfo by MIME type.
 */
using System.Drawing;
using System.Text;

using System.Drawing.Imaging; //Bitmap

using System.IO; //Stream


internal class Setup
{
    public const int OptionOne = 1;
    public const int OptionTwo = 2;
    public const int OptionThree = 3;
    public const int OptionFour = 4;
    public const int OptionFive = 5;
    /// <summary>
    /// Same value as OptionThree.
    /// </summary>
    public const int DefaultOption = 3;

    /// <summary>
    /// These static references start null and stay null until some code assigns them.
    /// </summary>
    public static MainForm Panels;
    public static Form5 Window;
    public static AlneviaPreviewControl Preview;
    public static string[] CommandLineArgs;

    public static void WriteDebugLog(string message)
    {
        if (!debugOutput)
        {
            return;
        }
        // Opens, appends and closes the file on every call; with an empty InstallDirectory the path is
        // relative to the current working directory.
        FileStream stream = new FileStream(InstallDirectory + "debug.txt", FileMode.Append);
        // Output is written as ASCII, so non-ASCII characters in the message are not kept as
        // written.
        StreamWriter writer = new StreamWriter(stream, new ASCIIEncoding());
        writer.WriteLine(message);
        writer.Close();
        stream.Close();
    }

    public static void SaveAsJpeg(Bitmap bitmap, string fileName)
    {
        // The Quality parameter runs from 0 to 100, so 100 asks the encoder for its highest
        // quality.
        EncoderParameters parameters = new EncoderParameters(1);
        long quality = 100L;
        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
        // GetEncoderInfo returns null when no installed encoder reports this MIME type.
        ImageCodecInfo codec = GetEncoderInfo("image/jpeg");
        bitmap.Save(fileName, codec, parameters);
    }

    public static void SaveAsBmp(Bitmap bitmap, string fileName)
    {
        EncoderParameters parameters = new EncoderParameters(1);
        long quality = 100L;
        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
        ImageCodecInfo codec = GetEncoderInfo("image/bmp");
        bitmap.Save(fileName, codec, parameters);
    }

    /// <summary>
    /// Scans the installed GDI+ encoders in order and returns the first whose MimeType equals the
    /// argument exactly (case-sensitive), or null if none match.
    /// </summary>
    public static ImageCodecInfo GetEncoderInfo(string mimeType)
    {
        ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
        for (int i = 0; i < encoders.Length; i++)
        {
            if (encoders[i].MimeType == mimeType)
            {
                return encoders[i];
            }
        }
        return null;
    }


    #region settings
    //----------Settings----------

    public static bool debugOutput = false;

    /// <summary>
    /// A single instance is created during static initialization and shared by all callers.
    /// </summary>
    public static GraphicsBridge graphicsBridge = new GraphicsBridge();

    //target directory
    public static string InstallDirectory = "";


    public static string LogoFileName = "logo.bmp";

    public static string EnvMapFileName = "envmap.jpg";
    public static string CartoonFileName = "cartoon.jpg";
    public static string FaviconFileName = "favicon.ico";
    public static string ImageFilePath = @"Images\image.jpg";

    /// <summary>
    /// These menu strings are read once during static initialization.
    /// </summary>
    public static string DocumentName = MenuStrings.Get(MenuStrings.CmdNoName);
    public static string DocumentPath = MenuStrings.Get(MenuStrings.CmdNoName);
    public static string ProductTitle = MenuStrings.Get(MenuStrings.CmdProductNameAlt);

    public static string PaintExecutablePath = @"C:\Windows\System32\mspaint.exe";

    #endregion

}
