using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

// Runs the built SlideShowConsole.exe under mono as the README starts it, from a folder of its
// own holding a copy of the build and its own txt/ and ppt/, and reads what PowerPoint's
// stand-in prints.
public class ProgramTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder.
    /// </summary>
    private string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private List<string> lines = new List<string>();
    private Process process;

    public ProgramTests()
    {
        Directory.CreateDirectory(Path.Combine(dir, "txt"));
        Directory.CreateDirectory(Path.Combine(dir, "ppt"));
        foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
    }

    public void Dispose()
    {
        // The process is killed before the folder is deleted, so the delete can succeed.
        if (!process.HasExited) process.Kill();
        Directory.Delete(dir, true);
    }

    private void Schedule(string file, params string[] rows)
    {
        File.WriteAllLines(Path.Combine(dir, "txt", file), rows, Encoding.GetEncoding("shift_jis"));
    }

    private string Ppt(string file)
    {
        File.WriteAllText(Path.Combine(dir, "ppt", file), "");
        return dir + "\\ppt\\" + file;
    }

    private void Start()
    {
        lines.Clear();
        ProcessStartInfo info = new ProcessStartInfo("mono", "SlideShowConsole.exe");
        info.WorkingDirectory = dir;
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        // Japanese locale, matching the ja-JP date and weekday names the tests use for schedule
        // file names.
        info.EnvironmentVariables["LANG"] = "ja_JP.UTF-8";
        process = Process.Start(info);
        process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        process.BeginOutputReadLine();
    }

    private string[] Run()
    {
        Start();
        Assert.True(process.WaitForExit(20000));
        // The timed wait can return before redirected output is drained. The untimed call waits
        // for the end of the stream.
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return lines.ToArray();
    }

    private void WaitFor(string line)
    {
        // Polls for up to 20 seconds in 100 ms steps.
        for (int i = 0; i < 200 && !lines.Contains(line); i++) Thread.Sleep(100);
        Assert.Contains(line, lines);
    }

    [Fact]
    public void PlaysTheMatchingRowAndQuitsWhenTheShowEnds()
    {
        string a = Ppt("A.ppt");
        Ppt("B.ppt");
        // "24,00" to "24,00" matches no time of day, so only the second row can play.
        Schedule("基本.txt", "24,00,～,24,00,B.ppt,1", "00,00,～,23,59,A.ppt,2");
        Assert.Equal(new[] {
            "PowerPoint: open " + a,
            "PowerPoint: run " + a + ", 1 slides, 2 s a slide",
            "PowerPoint: quit" }, Run());
    }

    [Fact]
    public void DateFileWinsOverWeekdayFileWhichWinsOverBase()
    {
        DateTime today = DateTime.Now;
        string date = today.ToString("yyyy年MM月dd日") + ".txt";
        string weekday = today.ToString("ddd", new CultureInfo("ja-JP")) + ".txt";
        string d = Ppt("D.ppt"), w = Ppt("W.ppt");
        Ppt("B.ppt");
        Schedule(date, "00,00,～,23,59,D.ppt,1");
        Schedule(weekday, "00,00,～,23,59,W.ppt,1");
        Schedule("基本.txt", "00,00,～,23,59,B.ppt,1");
        Assert.Equal("PowerPoint: open " + d, Run()[0]);
        File.Delete(Path.Combine(dir, "txt", date));
        Assert.Equal("PowerPoint: open " + w, Run()[0]);
    }

    [Fact]
    public void RewrittenScheduleSwitchesTheShow()
    {
        string a = Ppt("A.ppt"), b = Ppt("B.ppt");
        Schedule("基本.txt", "00,00,～,23,59,A.ppt,30");
        Start();
        WaitFor("PowerPoint: run " + a + ", 1 slides, 30 s a slide");
        // Each second's read closes the schedule again: the open files don't grow.
        int open = Directory.GetFileSystemEntries("/proc/" + process.Id + "/fd").Length;
        Thread.Sleep(3000);
        // Allows one extra descriptor for a read that is in progress.
        Assert.True(Directory.GetFileSystemEntries("/proc/" + process.Id + "/fd").Length <= open + 1);
        Schedule("基本.txt", "00,00,～,23,59,B.ppt,1");
        Assert.True(process.WaitForExit(20000));
        process.WaitForExit();
        Assert.Equal(new[] {
            "PowerPoint: open " + a,
            "PowerPoint: run " + a + ", 1 slides, 30 s a slide",
            "PowerPoint: close " + a,
            "PowerPoint: open " + b,
            "PowerPoint: run " + b + ", 1 slides, 1 s a slide",
            "PowerPoint: quit" }, lines);
    }

    [Fact]
    public void NoMatchingRowPlaysDefault()
    {
        Ppt("A.ppt");
        Schedule("基本.txt", "24,00,～,24,00,A.ppt,1");
        Start();
        WaitFor("PowerPoint: run " + Ppt("Default.ppt") + ", 1 slides, 60 s a slide");
    }

    [Fact]
    public void NoScheduleFileOpensNothing()
    {
        Assert.Equal(new[] { "PowerPoint: quit" }, Run());
    }

    [Fact]
    public void MissingPresentationShowsItsErrorAndPlaysNothing()
    {
        Schedule("基本.txt", "00,00,～,23,59,Missing.ppt,1");
        string[] run = Run();
        // The error is printed first, and the run still ends with quit.
        Assert.StartsWith("System.IO.FileNotFoundException: PowerPoint can't open " + dir + "\\ppt\\Missing.ppt", run[0]);
        Assert.Equal("PowerPoint: quit", run[run.Length - 1]);
    }

    [Fact]
    public void ShutdownRowRunsShutdownOnceDue()
    {
        string a = Ppt("A.ppt");
        Schedule("基本.txt", "00:00,,,C:\\WINDOWS\\system32\\shutdown.exe", "00,00,～,23,59,A.ppt,1");
        string[] shutdown = Run();
        // Sorted, because shutdown and quit may print in either order.
        Array.Sort(shutdown);
        Assert.Equal(new[] { "PowerPoint: quit", "shutdown.exe -s" }, shutdown);
        // A shutdown time of 24:00 is never due, so the show plays.
        Schedule("基本.txt", "24:00,,,C:\\WINDOWS\\system32\\shutdown.exe", "00,00,～,23,59,A.ppt,1");
        Assert.Equal("PowerPoint: open " + a, Run()[0]);
    }
}
