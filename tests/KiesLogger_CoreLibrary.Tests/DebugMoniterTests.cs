/*
 * Starts the singleton debug-output monitor, writes two lines through Trace and waits for its
 * handler. It then saves what it collected: the plain log must hold both messages, and the
 * serial-log HTML must hold only the [NPSC] lines, red for "-->" and blue for "<--". After the
 * list is cleared, Save returns false and writes no log file.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using KiesLogger_CoreLibrary;
using Xunit;

public class DebugMoniterTests
{
    [Fact]
    public void CollectsTraceOutputAndSavesTextAndSerialLog()
    {
        KiesDebugMoniter moniter = KiesDebugMoniter.GetKiesDebugMoniter();
        moniter.FilteredProcessList = null;
        moniter.DebugInfoListUse = true;
        moniter.ClearDebugInfoList();
        // Three signals are awaited for two WriteLine calls; Wait returns true only after Signal
        // has run three times within five seconds.
        CountdownEvent received = new CountdownEvent(3);
        KiesLoggerDebugStringHandler handler = (pid, name, text) => received.Signal();
        moniter.OnOutputDebugString += handler;

        moniter.Start();
        Trace.WriteLine("[NPSC]-->AT+CGMI\r\n[NPSC]<--OK");
        Trace.WriteLine("plain message");
        Assert.True(received.Wait(5000));
        moniter.End();
        moniter.OnOutputDebugString -= handler;

        string dir = Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "loggertest")).FullName;
        Assert.True(moniter.Save(dir, "T"));

        string log = File.ReadAllText(System.IO.Path.Combine(dir, "T_Log.txt"));
        string html = File.ReadAllText(System.IO.Path.Combine(dir, "T_SerialLog.html"));
        Assert.Contains("plain message", log);
        Assert.Contains("[NPSC]<--OK", log);
        Assert.Contains("color=\"#ff0000\">[NPSC]-->AT+CGMI<", html);
        Assert.Contains("color=\"#0000ff\">[NPSC]<--OK<", html);
        Assert.DoesNotContain("plain message", html);

        moniter.ClearDebugInfoList();
        Assert.False(moniter.Save(dir, "Empty"));
        Assert.False(File.Exists(System.IO.Path.Combine(dir, "Empty_Log.txt")));
    }
}
