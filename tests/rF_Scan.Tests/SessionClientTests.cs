/*
 * Runs SessionClient against a local listener. Each test gets a new connected pair from the
 * constructor, sends text lines as the plugin would and checks what the client parses from them.
 * Lines end in \n or \r\n and their fields are split on tabs. A SESSION line gives the session
 * type and track. A LAP line gives time, driver, lap number, vehicle and status.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// A TcpListener on 127.0.0.1 at SessionClient's port plays the game's plugin.
public class SessionClientTests : IDisposable
{
    private readonly TcpListener plugin = new TcpListener(IPAddress.Loopback, SessionClient.Port);
    private readonly SessionClient client = new SessionClient(1.5);
    private Socket connection;

    public SessionClientTests()
    {
        plugin.Start();
        client.Connect();
        Assert.True(client.IsConnected(), client.LastError);
        // Connect returns before the accept, so the pending connection waits in the listener's
        // backlog until AcceptSocket takes it.
        connection = plugin.AcceptSocket();
    }

    public void Dispose()
    {
        connection.Close();
        plugin.Stop();
    }

    private void Send(string text)
    {
        connection.Send(Encoding.UTF8.GetBytes(text));
    }

    private static void WaitFor(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Polls every 20 ms for up to 5 seconds and returns either way, leaving the asserts that
        // follow to decide the test.
        while (!condition() && watch.Elapsed.TotalSeconds < 5)
            Thread.Sleep(20);
    }

    [Fact]
    public void SessionAndLapsComeThroughInOrderWithAllTheirFields()
    {
        Assert.False(client.HasSession());
        // The second SESSION replaces the first. The last LAP line is cut in two, so its first
        // part must be kept until the rest and its newline arrive, giving 82.25 rather than 82.
        Send("SESSION\tPractice1\tOld Track\nSESSION\tRace\tMonza Ünd\r\nLAP\t83.5\tAnna\t3\tF1 2002\tFinished\nLAP\t82");
        WaitFor(client.HasLap);
        Send(".25\tAnna\t4\tF1 2002\tNone\n");

        Assert.True(client.HasSession());
        SessionSnapshot session = client.ReadSession();
        Assert.Equal(SessionType.Race, session.Type);
        Assert.Equal("Monza Ünd", session.Track);

        LapInfo lap = client.ReadLap();
        Assert.Equal(83.5f, lap.LapTime);
        Assert.Equal("Anna", lap.Driver);
        Assert.Equal(3, lap.LapNumber);
        Assert.Equal("F1 2002", lap.Vehicle);
        Assert.Equal(ResultStatus.Finished, lap.Status);
        WaitFor(client.HasLap);
        lap = client.ReadLap();
        Assert.Equal(82.25f, lap.LapTime);
        Assert.Equal(4, lap.LapNumber);
        Assert.Equal(ResultStatus.None, lap.Status);
        Assert.False(client.HasLap());
    }

    [Fact]
    public void OtherDriversLapsAndBadLinesAreSkipped()
    {
        client.SetDriverName("anna");
        // With the driver set to anna, Bob's lap and the lap with an unparsable time are dropped,
        // while ANNA still matches. The Sprint session type is rejected, and the whole line goes
        // into LastError.
        Send("LAP\t80.0\tBob\t1\tF1\tFinished\nLAP\tfast\tAnna\t2\tF1\tFinished\nSESSION\tSprint\tMonza\nLAP\t81.0\tANNA\t3\tF1\tDQ\n");
        WaitFor(client.HasLap);

        LapInfo lap = client.ReadLap();
        Assert.Equal("ANNA", lap.Driver);
        Assert.Equal(ResultStatus.DQ, lap.Status);
        Assert.False(client.HasLap());
        Assert.False(client.HasSession());
        Assert.Contains("SESSION\tSprint\tMonza", client.LastError);
    }

    [Fact]
    public void PluginClosingTheConnectionEndsIt()
    {
        Send("SESSION\tRace\tMonza\n");
        WaitFor(client.HasSession);
        connection.Close();
        // When the plugin's side closes, the connection drops and the session is cleared, with an
        // error text left behind.
        WaitFor(() => !client.IsConnected());

        Assert.False(client.IsConnected());
        Assert.False(client.HasSession());
        Assert.NotEqual(string.Empty, client.LastError);
    }
}

public class SessionClientWithoutPluginTests
{
    [Fact]
    public void ConnectWithNobodyListeningFailsWithinTheTimeout()
    {
        SessionClient client = new SessionClient(1.0);
        Stopwatch watch = Stopwatch.StartNew();
        client.Connect();

        // SessionClient's argument bounds the connect, so with 1.0 the failure comes well inside 2
        // seconds.
        Assert.True(watch.Elapsed.TotalSeconds < 2.0);
        Assert.False(client.IsConnected());
        Assert.NotEqual(string.Empty, client.LastError);
        Assert.False(client.HasLap());
    }
}
