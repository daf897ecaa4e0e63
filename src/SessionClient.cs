using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

internal sealed class SessionSnapshot
{
    internal SessionType Type = SessionType.Undefined;
    internal string Track = String.Empty;
}

internal sealed class LapInfo
{
    internal float LapTime;
    internal string Driver = String.Empty;
    internal int LapNumber;
    internal string Vehicle = String.Empty;
    internal ResultStatus Status = ResultStatus.None;
}

/// <summary>
/// Client of the game's plugin, which runs inside the game on this machine and sends UTF-8 text
/// lines with tab-separated fields: "SESSION", type, track; and "LAP", lap time in seconds,
/// driver, lap number, vehicle, status. Types and statuses come by their enum names, numbers in
/// the invariant culture.
/// </summary>
internal sealed class SessionClient
{
    internal const int Port = 56790;

    private readonly double timeout;
    private TcpClient client;
    private bool closedByPlugin;
    private readonly MemoryStream pending = new MemoryStream();
    private SessionSnapshot session;
    private readonly Queue<LapInfo> laps = new Queue<LapInfo>();
    private string driverName = String.Empty;
    internal string LastError = String.Empty;

    /// <param name="pTimeout">how long Connect waits, in seconds</param>
    internal SessionClient(double pTimeout)
    {
        timeout = pTimeout;
    }

    internal void Connect()
    {
        if (client != null)
        {
            client.Close();
        }
        client = new TcpClient();
        closedByPlugin = false;
        pending.SetLength(0);
        session = null;
        laps.Clear();
        LastError = String.Empty;
        try
        {
            if (!client.ConnectAsync(IPAddress.Loopback, Port).Wait(TimeSpan.FromSeconds(timeout)))
            {
                LastError = "No answer from the game's plugin within " + timeout.ToString(CultureInfo.InvariantCulture) + " s.";
                client.Close();
            }
        }
        catch (AggregateException E)
        {
            LastError = E.InnerException.Message;
            client.Close();
        }
    }

    internal bool IsConnected()
    {
        Receive();
        return SocketOpen();
    }

    private bool SocketOpen()
    {
        return (client != null) && (client.Client != null) && client.Connected && !closedByPlugin;
    }

    internal void SetDriverName(string pName)
    {
        driverName = pName;
    }

    internal bool HasSession()
    {
        return CheckConnected() && (session != null);
    }

    internal SessionSnapshot ReadSession()
    {
        return session;
    }

    internal bool HasLap()
    {
        return CheckConnected() && (laps.Count > 0);
    }

    /// <summary>
    /// IsConnected, with LastError telling why not when it is false; a reason already there, from
    /// Connect or from the plugin closing, is kept.
    /// </summary>
    private bool CheckConnected()
    {
        if (IsConnected())
        {
            return true;
        }
        if (LastError == String.Empty)
        {
            LastError = "Not connected to the game's plugin.";
        }
        return false;
    }

    internal LapInfo ReadLap()
    {
        return laps.Dequeue();
    }

    /// <summary>
    /// Takes in, without blocking, what has arrived, and parses each complete line.
    /// </summary>
    private void Receive()
    {
        if (!SocketOpen())
        {
            return;
        }
        try
        {
            Socket socket = client.Client;
            byte[] chunk = new byte[4096];
            while (socket.Poll(0, SelectMode.SelectRead))
            {
                int read = socket.Receive(chunk);
                if (read == 0)
                {
                    closedByPlugin = true;
                    LastError = "The game's plugin closed the connection.";
                    break;
                }
                pending.Write(chunk, 0, read);
            }
        }
        catch (SocketException E)
        {
            closedByPlugin = true;
            LastError = E.Message;
        }

        byte[] data = pending.ToArray();
        int start = 0;
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] == (byte)'\n')
            {
                Parse(Encoding.UTF8.GetString(data, start, i - start).TrimEnd('\r'));
                start = i + 1;
            }
        }
        pending.SetLength(0);
        pending.Write(data, start, data.Length - start);
    }

    private void Parse(string pLine)
    {
        string[] f = pLine.Split('\t');
        float lapTime;
        int lapNumber;
        if ((f.Length == 3) && (f[0] == "SESSION") && Enum.IsDefined(typeof(SessionType), f[1]))
        {
            session = new SessionSnapshot();
            session.Type = (SessionType)Enum.Parse(typeof(SessionType), f[1]);
            session.Track = f[2];
        }
        else if ((f.Length == 6) && (f[0] == "LAP") && Enum.IsDefined(typeof(ResultStatus), f[5])
            && float.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lapTime)
            && int.TryParse(f[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out lapNumber))
        {
            if ((driverName == String.Empty) || String.Equals(driverName, f[2], StringComparison.InvariantCultureIgnoreCase))
            {
                LapInfo lap = new LapInfo();
                lap.LapTime = lapTime;
                lap.Driver = f[2];
                lap.LapNumber = lapNumber;
                lap.Vehicle = f[4];
                lap.Status = (ResultStatus)Enum.Parse(typeof(ResultStatus), f[5]);
                laps.Enqueue(lap);
            }
        }
        else
        {
            LastError = "Skipped a line from the game's plugin: " + pLine;
        }
    }
}
