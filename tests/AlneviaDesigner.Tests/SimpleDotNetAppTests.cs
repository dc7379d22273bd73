/*
 * Runs SimpleDotNetApp.Main with a new empty temp folder as the working directory, then checks
 * that it returns 0 and that it wrote the marker file with the expected line in that folder. The
 * previous working directory is restored afterwards.
 */
using System;
using System.IO;
using Xunit;

/// <summary>SimpleDotNetApp: the .NET check writes its marker file in the working folder.</summary>
public class SimpleDotNetAppTests
{
    [Fact]
    public void Main_writes_the_marker_file_and_returns_zero()
    {
        string folder = Path.Combine(Path.GetTempPath(), "alnevia-check-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string before = Directory.GetCurrentDirectory();
        int result;
        try
        {
            Directory.SetCurrentDirectory(folder);
            result = SimpleDotNetApp.Main(new string[0]);
        }
        finally
        {
            // The working directory belongs to the whole process, so it is restored in finally
            // even if Main throws.
            Directory.SetCurrentDirectory(before);
        }

        Assert.Equal(0, result);
        Assert.Equal(".NET is installed.\n", File.ReadAllText(Path.Combine(folder, "checkDotNet.tmp")));
        // Deletes the folder recursively, because it now holds the marker file.
        Directory.Delete(folder, true);
    }
}
