/*
 * Declares two enums outside any namespace, a flags enum inside CustomControls, and public mutable
 * structs that only hold fields, with no methods or logic. Several structs pair an int Count with
 * an array, and others a uint Version with an array; nothing here keeps Count equal to the array
 * length, so code that fills them must.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;


internal enum SessionType
{
	/// <summary>
	/// Undefined is pinned to 0, so a default SessionType is Undefined and the later members count
	/// up from 1 (Practice1 = 1, Race = 7).
	/// </summary>
	Undefined=0,
	Practice1,
	Practice2,
	Practice3,
	Practice4,
	Qualify,
	Warmup,
	Race
}

internal enum ResultStatus
{
	/// <summary>
	/// None is 0 by position, so a default ResultStatus is None.
	/// </summary>
	None,
	Finished,
	DNQ,
	DQ
}


namespace CustomControls
{
	/// <summary>
	/// Each corner is its own bit, so values combine with bitwise OR; for example TopLeft |
	/// BottomRight is 0x9, and All (0xf) is all four set.
	/// </summary>
	[Flags]
	public enum Corners
	{
		None = 0,
		TopLeft = 0x1,
		TopRight = 0x2,
		BottomLeft = 0x4,
		BottomRight = 0x8,
		All = 0xf
	}
}

/// <summary>
/// Copying this struct copies the Endpoint and Hashes references, so both copies share the same
/// array.
/// </summary>
public struct PeerRecord
{
	public IPEndPoint Endpoint;
	public uint Sequence;
	public long Timestamp;
	public ulong[] Hashes;
}

public struct PeerContact
{
	public IPEndPoint Endpoint;
	public int Retries;
	public string Name;
}

public struct ContactGroup
{
	public int Count;
	public PeerContact[] Contacts;
}

public struct PeerGroup
{
	public uint Version;
	public PeerRecord[] Peers;
}

public struct Counters
{
	public int Sector1;
	public int Sector2;
	public int Sector3;
	public int Sector4;
	public int Sector5;
}

public struct EndpointBatch
{
	public int Count;
	public EndpointEntry[] Endpoints;
}

public struct MessageBatch
{
	public int Count;
	public PeerMessage[] Items;
}

public struct EndpointEntry
{
	public IPEndPoint Endpoint;
}

public struct PeerMessage
{
	public IPEndPoint Endpoint;
	public int Priority;
	public string Text;
}

public struct ProbeSet
{
	public uint Version;
	public PathProbe[] Probes;
}

public struct PathProbe
{
	public uint Sequence;
	public IPEndPoint LocalEndpoint;
	public IPEndPoint RemoteEndpoint;
	public uint Sent;
	public uint Received;
	public ulong[] Hashes;
}

public struct SessionGroup
{
	public int Count;
	public SessionRecord[] Sessions;
}

public struct SessionRecord
{
	public int Id;
	public IPEndPoint LocalEndpoint;
	public IPEndPoint RemoteEndpoint;
	public int Flags;
	public string Title;
	public string Description;
}
public struct RaceStats
{
	public int Stat1;
	public int Stat2;
	public int Stat3;
	public int Stat4;
	public int Stat5;
	public int Stat6;
	public int Stat7;
	public int Stat8;
	public int Stat9;
	public int Stat10;
	public int Stat11;
	public int Stat12;
	public int Stat13;
	public int Stat14;
	public int Stat15;
}
public struct TeamRoster
{
	public int Count;
	public TeamMember[] Members;
}
public struct TeamMember
{
	public string Name;
	public int Rank;
	public IPEndPoint LocalEndpoint;
	public IPEndPoint RemoteEndpoint;
}
public struct ServerGroup
{
	public int Count;
	public ServerEntry[] Servers;
}
public struct ServerEntry
{
	public string Name;
	public int Port;
	public IPEndPoint LocalEndpoint;
	public IPEndPoint RemoteEndpoint;
	public int Weight;
	public string Region;
}
