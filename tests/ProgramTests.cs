/*
 * Runs the Updater program in-process by calling its entry point with command-line arguments and
 * capturing what it prints. Each test works in its own temporary directory, where it builds a zip
 * and a target folder, then checks the printed result, the files left behind and whether the
 * launcher stub started.
 */
using System.IO.Compression;
using System.Reflection;
using Xunit;

public class ProgramTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets a fresh directory.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    static string Run(params string[] args)
    {
        var output = new StringWriter();
        // Because Console output is redirected, the printed messages, including the trailing
        // newline, can be compared exactly.
        Console.SetOut(output);
        Assembly.Load("Updater").EntryPoint!.Invoke(null, new object[] { args });
        return output.ToString();
    }

    string Launcher()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/launcher"), dir + "/launcher");
        return dir + "/launcher";
    }

    bool LauncherStarted()
    {
        // The launcher runs apart from the test, so the test waits a second before checking for
        // the marker file that shows it started.
        Thread.Sleep(1000);
        return File.Exists(dir + "/launcher.started");
    }

    [Fact]
    public void AppliesUpdateAndRestartsLauncher()
    {
        Directory.CreateDirectory(dir + "/source");
        Directory.CreateDirectory(dir + "/game");
        File.WriteAllText(dir + "/source/a.txt", "new");
        File.WriteAllText(dir + "/game/a.txt", "old");
        ZipFile.CreateFromDirectory(dir + "/source", dir + "/update.zip");

        Assert.EndsWith("Mise à jour terminée.\n", Run(dir + "/update.zip", dir + "/game", Launcher()));
        Assert.Equal("new", File.ReadAllText(dir + "/game/a.txt"));
        Assert.False(File.Exists(dir + "/update.zip"));
        Assert.True(LauncherStarted());
    }

    [Fact]
    public void RefusesBadInput()
    {
        string launcher = Launcher(), zip = dir + "/bad.zip";
        // Two arguments print the usage text, while three arguments with a missing zip print the
        // error.
        Assert.Contains("Usage: Updater <zipPath> <extractPath> <launcherPath>", Run(zip, dir));
        Assert.EndsWith("Erreur : Le fichier ZIP n'existe pas.\n", Run(zip, dir, launcher));

        File.WriteAllText(zip, "not a zip");
        string output = Run(zip, dir, launcher);
        Assert.Contains("Erreur lors de la mise à jour : ", output);
        // A corrupt zip still ends with the completion message, but the zip is kept and the
        // launcher does not start.
        Assert.EndsWith("Mise à jour terminée.\n", output);
        Assert.True(File.Exists(zip));
        Assert.False(LauncherStarted());
    }
}
