/*
 * Settable server settings: a URI, a production flag, a request size threshold for compression,
 * and nested logger options with minimum levels as strings.
 */
using System;
using System.Collections.Generic;

public class ServerUrlData
{
	public ServerUrlData()
	{

	}

	public string Uri { get; set; }

	public bool IsProduction { get; set; }

	public long CompressRequestContentSizeThreshold { get; set; }

	public LoggerData LoggingData { get; set; }

	public class LoggerData
	{
		public LoggerData()
		{
		}

		public string FileLoggerLevelMin { get; set; }

		public string RemoteLoggerLevelMin { get; set; }

		public bool CanSendLogReports { get; set; }

		public IEnumerable<string> LoggerGroups { get; set; }
	}
}
