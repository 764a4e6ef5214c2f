/*
 * Starts AlraVan.exe under mono as a child process and checks only what it writes to standard
 * output. Run launches the program with a raw argument string and returns its output, and Script
 * writes a script into a fresh temporary folder for Run to receive. The tests check three things:
 * imports resolve from the Lib folder beside the exe but not from the script's own folder, an
 * argument count other than one prints a usage line, and errors print as Python-style tracebacks.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class AlraVanTests
{
    /// <summary>
    /// AlraVan.exe and its Lib folder are expected in this folder, beside the test assembly.
    /// </summary>
    static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

    static string Run(string args)
    {
        // Only the exe path is quoted here, so args goes through unchanged and any path inside it
        // must already be quoted, as Script does; standard error is not redirected, so nothing
        // written there reaches the assertions.
        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, "AlraVan.exe") + "\" " + args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        using (var process = Process.Start(start))
        {
            // Reading to the end before WaitForExit matters: if the order were reversed, the child
            // could block on a full output pipe while the test waits for it to exit.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    static string Script(string text)
    {
        // A random folder name gives each call its own folder, with beside.py sitting next to the
        // script, so the test can show that imports from the script's folder fail.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "beside.py"), "x = 1\n");
        string path = Path.Combine(dir, "script.py");
        File.WriteAllText(path, text);
        return "\"" + path + "\"";
    }

    [Fact]
    public void RunsScriptImportingOnlyFromExeFolderAndLib()
    {
        Directory.CreateDirectory(Path.Combine(BinDir, "Lib"));
        File.WriteAllText(Path.Combine(BinDir, "Lib", "greeting.py"), "def greet(n):\n    return 'hello ' + n\n");
        string output = Run(Script(
            "import greeting\nprint(greeting.greet('world'))\n" +
            "try:\n    import beside\nexcept ImportError:\n    print('no beside')\n"));
        Assert.Equal("hello world\nno beside\n", output);
    }

    [Fact]
    public void OtherArgumentCountsPrintUsage()
    {
        Assert.Equal("The usage is: AlraVan.exe *.py\n", Run(""));
        Assert.Equal("The usage is: AlraVan.exe *.py\n", Run("a.py b.py"));
    }

    [Fact]
    public void ErrorsPrintPythonStyle()
    {
        string raised = Run(Script("raise ValueError('boom')\n"));
        Assert.StartsWith("Traceback (most recent call last):", raised);
        Assert.EndsWith("ValueError: boom", raised);
        // The random name is never created, so the program is handed a missing file.
        string missing = Run(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".py"));
        Assert.Contains("Could not find file", missing);
        // Lines that begin with " at " are how .NET stack frames print, so neither output may
        // contain them.
        Assert.DoesNotContain(" at ", raised + missing);
    }
}
