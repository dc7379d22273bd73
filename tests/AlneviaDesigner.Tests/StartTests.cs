/*
 * Starts the real AlneviaDesigner.exe under mono as a child process and detects its window by
 * exact title with xdotool. It checks that the program opens a file given on the command line, and
 * that it reads the language setting from the registry at start. Clicks in this process then check
 * that the setting is written back. Every registry change is undone in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The start (the real AlneviaDesigner.exe under mono) and the settings key.
/// </summary>
public class StartTests : Designer
{
    // Spelled as Main and ApplyLanguage spell it: Mono keeps one cached key per spelling, so
    // another spelling would not see their writes before they reach the disk.
    private const string SettingsKey = "SOFTWARE\\AlneviaDesigner\\";

    /// <summary>
    /// Each child process must be stopped with Stop, or it keeps running after the test.
    /// </summary>
    private static Process StartDesigner(string arguments)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        // The exe path is quoted, so a folder containing spaces stays one argument.
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "AlneviaDesigner.exe") + "\" " + arguments);
        info.UseShellExecute = false;
        info.WorkingDirectory = folder;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        // Passes DISPLAY through so the child draws on the same X display that xdotool searches.
        info.EnvironmentVariables["DISPLAY"] = Environment.GetEnvironmentVariable("DISPLAY");
        Process process = Process.Start(info);
        // Output and error are read asynchronously and thrown away, so full pipe buffers cannot
        // block the child.
        process.OutputDataReceived += delegate { };
        process.ErrorDataReceived += delegate { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    /// <summary>Waits up to 20 seconds for a window with this exact title on the display.</summary>
    private static bool WindowShown(string title)
    {
        // 40 tries with 500 ms between them gives the 20-second limit.
        for (int i = 0; i < 40; i++)
        {
            // xdotool matches the name as a regular expression, so the pattern is anchored and
            // dots are escaped to match the exact title.
            ProcessStartInfo info = new ProcessStartInfo("xdotool", "search --name \"^" + title.Replace(".", "\\.") + "$\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process search = Process.Start(info))
            {
                string found = search.StandardOutput.ReadToEnd();
                search.WaitForExit();
                if (found.Trim().Length > 0) return true;
            }
            Thread.Sleep(500);
        }
        return false;
    }

    private static void Stop(Process process)
    {
        // Kill is called only while the process runs, and the wait is capped at 5 seconds.
        if (!process.HasExited) process.Kill();
        process.WaitForExit(5000);
    }

    [Fact]
    public void Start_OpensTheFileGivenOnTheCommandLineAndKeepsRunning()
    {
        // The session holds one three-point shape, command5.
        string path = TempFile("alnevia_started.alnevia",
            "<SESSION><COMMAND><NAME>command5</NAME><SIGNATURE>iFFffff</SIGNATURE><INT>3</INT>"
            + "<FLOAT_VECTOR><INT>3</INT><FLOAT>-0.5</FLOAT><FLOAT>0.5</FLOAT><FLOAT>0</FLOAT></FLOAT_VECTOR>"
            + "<FLOAT_VECTOR><INT>3</INT><FLOAT>-0.5</FLOAT><FLOAT>-0.5</FLOAT><FLOAT>0.5</FLOAT></FLOAT_VECTOR>"
            + "<FLOAT>1</FLOAT><FLOAT>0</FLOAT><FLOAT>0</FLOAT><FLOAT>0</FLOAT></COMMAND></SESSION>");
        Process designer = StartDesigner("\"" + path + "\"");
        try
        {
            // The title is built from the opened file's name.
            Assert.True(WindowShown("alnevia_started.alnevia - Alnevia Designer"));
            Thread.Sleep(2000);
            // Still running two seconds after the window appeared means opening the file did not
            // end the program.
            Assert.False(designer.HasExited);
        }
        finally
        {
            Stop(designer);
            File.Delete(path);
        }
    }

    [Fact]
    public void Settings_LanguageIsReadAtStartAndWrittenBackWhenSwitched()
    {
        // Records whether the key existed and its old language value, so finally can restore
        // either case.
        bool existed = Registry.LocalMachine.OpenSubKey(SettingsKey) != null;
        RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey);
        object language = key.GetValue("language");
        try
        {
            key.SetValue("language", "fr");
            key.Close();
            Process designer = StartDesigner("");
            try
            {
                // With "fr" stored, the untitled window comes up with the French name sansNom.
                Assert.True(WindowShown("sansNom.alnevia - Alnevia Designer"));
            }
            finally
            {
                Stop(designer);
            }

            using (RegistryKey english = Registry.LocalMachine.CreateSubKey(SettingsKey))
            {
                // Resets the value to "en" so that the first click switches to French.
                english.SetValue("language", "en");
            }
            Click("languageButton");               // English to French
            Assert.Equal("fr", Registry.LocalMachine.OpenSubKey(SettingsKey).GetValue("language"));
            Click("languageButton");               // and back
            Assert.Equal("en", Registry.LocalMachine.OpenSubKey(SettingsKey).GetValue("language"));
        }
        finally
        {
            MenuStrings.French = false;
            if (!existed)
            {
                // The key did not exist before, so the whole tree is removed, and false means no
                // error if it is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(SettingsKey, false);
            }
            else
            {
                using (RegistryKey restore = Registry.LocalMachine.CreateSubKey(SettingsKey))
                {
                    // Restores the old value, or removes it if there was none.
                    if (language != null) restore.SetValue("language", language);
                    else restore.DeleteValue("language", false);
                }
            }
        }
    }
}
