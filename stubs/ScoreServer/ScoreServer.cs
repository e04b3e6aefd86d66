// Stand-in for the game's online score server (a server of the game's makers, not rebuilt here):
// an HTTP listener on a loopback port that keeps each game's boards in memory. It answers the
// requests that HiScoreData makes, logging each record it stores:
//   post?game=&board=&name=&score0=&score1=&score2=&score3=&data=&device=   stores a record
//   scores?game=&board=&first=&count=[&profile=&device=]                    a page of the board
// A page is a line "total first profile", then a line per record: name, score0, score1, score2,
// score3 and data, tab-separated. A board is ordered by score0, best first; given a profile and a
// device, the page is the one that holds that player's best score, and profile is its rank.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class ScoreServer : IDisposable
{
	class Record
	{
		public string name, device;
		public int score0, score1, score2, score3, data;
	}

	readonly Dictionary<string, List<Record>> m_Boards = new Dictionary<string, List<Record>>();
	readonly HttpListener m_Listener = new HttpListener();

	public string Url { get; private set; }

	// Listens on a free loopback port.
	public ScoreServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		m_Listener.Prefixes.Add(Url);
		m_Listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = m_Listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			NameValueCollection query = HttpUtility.ParseQueryString(context.Request.Url.Query);
			string answer;
			lock (m_Boards)
			{
				answer = context.Request.Url.AbsolutePath == "/post" ? Post(query) : Page(query);
			}
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	List<Record> Board(NameValueCollection query)
	{
		string key = query["game"] + "/" + query["board"];
		List<Record> board;
		if (!m_Boards.TryGetValue(key, out board))
		{
			m_Boards[key] = board = new List<Record>();
		}
		return board;
	}

	static int Number(NameValueCollection query, string name)
	{
		int value;
		return int.TryParse(query[name], out value) ? value : 0;
	}

	string Post(NameValueCollection query)
	{
		Record record = new Record
		{
			name = (query["name"] ?? string.Empty).Replace('\t', ' ').Replace('\n', ' '),
			device = query["device"],
			score0 = Number(query, "score0"),
			score1 = Number(query, "score1"),
			score2 = Number(query, "score2"),
			score3 = Number(query, "score3"),
			data = Number(query, "data"),
		};
		Console.WriteLine("Score server: " + query["board"] + " " + string.Join(" ", record.name, record.score0, record.score1, record.score2, record.score3, record.data));
		List<Record> board = Board(query);
		// After every record that scored as much, so earlier scores keep their rank on a tie.
		int rank = board.FindIndex(r => r.score0 < record.score0);
		board.Insert(rank < 0 ? board.Count : rank, record);
		return "ok";
	}

	string Page(NameValueCollection query)
	{
		List<Record> board = Board(query);
		int count = Math.Max(Number(query, "count"), 1);
		int first = Math.Max(Number(query, "first"), 0);
		int profile = query["profile"] == null ? -1 : board.FindIndex(r => r.name == query["profile"] && r.device == query["device"]);
		if (profile >= 0)
		{
			first = profile - profile % count;
		}
		StringBuilder page = new StringBuilder();
		page.Append(board.Count).Append(' ').Append(first).Append(' ').Append(profile).Append('\n');
		foreach (Record r in board.Skip(first).Take(count))
		{
			page.Append(string.Join("\t", r.name, r.score0, r.score1, r.score2, r.score3, r.data)).Append('\n');
		}
		return page.ToString();
	}

	public void Dispose()
	{
		m_Listener.Close();
	}
}
