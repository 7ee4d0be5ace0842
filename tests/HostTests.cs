/*
 * Runs the built host as its own dotnet process and types one script into it, from the splash and
 * the daily gift through era 1 to a won first level, then checks the printed output.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class HostTests
{
    // The start as a new user meets it: the host in its own process, typed at, from the splash to a won level.
    [Fact]
    public void TheHostPlaysFromTheSplashToAWonLevel()
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory
        };
        // Without a saved PlayerPrefs file the run starts as a new user, so the gift button the
        // script presses is shown.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs"));
        using (Process host = Process.Start(start))
        {
            host.StandardInput.Write("show\nwait 6\npress Buttons/logingift_getbtn\npress Buttons/playbg\nwait 1\npress Worlds/era_1\nwait 1.5\nshow\n" +
                "click 240 212\nwait 5\npress Buttons/play\nclick 640 400\narrive 1 ok\nwait 2\nshow\nquit\n");
            // Closing input makes ReadLine give null after the script, which also ends the host's
            // loop.
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            Assert.True(host.WaitForExit(60000));
            Assert.Contains("button Textures/sentill", output);
            Assert.Contains("label 1,000", output);
            Assert.Contains("label x 10", output);
            Assert.Contains("label Far West", output);
            Assert.Contains("scene farwest_intro", output);
            Assert.Contains("scene farwest_01", output);
            Assert.Contains("label Level complete!", output);
            Assert.DoesNotContain("error ", output);
        }
    }
}
