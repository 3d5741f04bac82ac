/*
 * Writes timestamped log lines to a new text file per session. init sets the time formats, chooses
 * a platform-specific log folder, creates it if needed, creates a file named after the current
 * time and writes machine and environment details. Each public method forwards to log with its
 * message type. log filters the type against settings.logLevel and prefixes the type name before
 * logLine appends the line. The file is opened and closed on every write, so nothing is buffered
 * between calls.
 */
using UnityEngine;
using System;
using System.IO;

public class Logger : NonMonoBehaviour {
	
	private string directory;
	public string logFilePath;
	
	private string logTimeFormat;
	private string logDateTimeFormat;
	private string logFileDateTimeFormat;
	
	public override void init () {
		logTimeFormat = "HH:mm:ss";
		logDateTimeFormat = "yyyy/MM/dd HH:mm:ss";
		logFileDateTimeFormat = "yyyy-MM-dd_HH-mm-ss";
		
		// Windows players use the local application data folder, macOS players the user's
		// Application Support folder, and every other platform, including the editor, a logs
		// folder under Application.dataPath.
		if (UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer) {
			directory = Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData) + "\\Zallelia Entertainment\\Journey of a Roach\\Logs\\";
		} else if (UnityEngine.Application.platform == RuntimePlatform.OSXPlayer) {
			directory = Environment.GetFolderPath (Environment.SpecialFolder.Personal) + "/Library/Application Support/Zallelia Entertainment/Journey of a Roach/Logs";
		} else {
			directory = Application.dataPath + "/logs";
		}	
		
		if (!Directory.Exists (directory)) {
			Directory.CreateDirectory (directory);
		}
		
		createNewLogFile ();
		writeGameInfo ();
	}
	
	private void createNewLogFile () {
		// The name uses the yyyy-MM-dd_HH-mm-ss pattern, so two inits within the same second
		// target the same path and CreateText overwrites it.
		logFilePath = directory + "/" + DateTime.Now.ToString(logFileDateTimeFormat) + ".log";
		// Create a file to write to.
		using (StreamWriter sw = File.CreateText(logFilePath)) {
			// Creates or truncates the file and writes its header with the full date and time.
			sw.WriteLine("Logfile created: " + DateTime.Now.ToString (logDateTimeFormat));
		}
	}
	
	private void writeGameInfo () {
		using (StreamWriter sw = File.AppendText(logFilePath)) {
			sw.WriteLine("init: Game: Journey Of A Roach");
			sw.WriteLine("init: Command line: " + Environment.CommandLine);
			sw.WriteLine ("init: Base directory: " + Environment.CurrentDirectory);
			sw.WriteLine ("init: Computer: " + Environment.MachineName);
			sw.WriteLine ("init: User: " + Environment.UserName);
			sw.WriteLine ("init: OS: " + SystemInfo.operatingSystem);
			sw.WriteLine ("init: CPU: " + SystemInfo.processorType);
			sw.WriteLine ("init: Memory: " + SystemInfo.systemMemorySize + " Mb");
			sw.WriteLine ("init: Graphics: " + SystemInfo.graphicsDeviceVendor + ", " + SystemInfo.graphicsDeviceName + ", " + SystemInfo.graphicsDeviceVersion );
			sw.WriteLine ("init:    Video Memory: " + SystemInfo.graphicsMemorySize + " Mb, Fillrate: " + SystemInfo.graphicsPixelFillrate + ", Shader Model: " + SystemInfo.graphicsShaderLevel);
			sw.WriteLine ("init: Launching game...");
		}
	}
	
	private void logLine (string inMessage) {
		using (StreamWriter sw = File.AppendText(logFilePath)) {
			// Each line carries only the time of day; the date lives in the file name and header.
			sw.WriteLine ("[" + DateTime.Now.ToString (logTimeFormat) +  "] " + inMessage);
		}
	}
	
	private void log (LogMsgType inType, string inMessage, System.Object inObject) {
		// Compares the enum values, so a message is written only when its type ranks strictly
		// above settings.logLevel; a type equal to the configured level is dropped.
		if( inType > Manager.settings.logLevel ) {
			switch(inType) {
				case LogMsgType.TRACE:
					if (inObject == null) {
						logLine ("TRACE: " +  inMessage);
					} else {
						// With an object, its ToString output follows the message after " --- ",
						// e.g. "ERROR: Transition missing. --- " plus the object's text.
						logLine ("TRACE: " +  inMessage + " --- " + inObject.ToString ());
					}
					break;
				case LogMsgType.DEBUG:
					if (inObject == null) {
						logLine ("DEBUG: " +  inMessage);
					} else {
						logLine ("DEBUG: " +  inMessage + " --- " + inObject.ToString ());
					}
					break;
				case LogMsgType.INFO:
					if (inObject == null) {
						logLine ("INFO: " +  inMessage);
					} else {
						logLine ("INFO: " +  inMessage + " --- " + inObject.ToString ());
					}
					break;
				case LogMsgType.WARNING:
					if (inObject == null) {
						logLine ("WARNING: " +  inMessage);
					} else {
						logLine ("WARNING: " +  inMessage + " --- " + inObject.ToString ());
					}
					break;
				case LogMsgType.ERROR:
					if (inObject == null) {
						logLine ("ERROR: " +  inMessage);
					} else {
						logLine ("ERROR: " +  inMessage + " --- " + inObject.ToString ());
					}
					break;
				case LogMsgType.FATAL:
					if (inObject == null) {
						logLine ("FATAL: " +  inMessage);
					} else {
						logLine ("FATAL: " +  inMessage + " --- " + inObject.ToString ());
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Each overload pair forwards a null or the given object; null omits the " --- " suffix.
	/// </summary>
	public void trace (string inMessage) {
		log (LogMsgType.TRACE, inMessage, null);
	}
	
	public void trace (string inMessage, System.Object inObject) {
		log (LogMsgType.TRACE, inMessage, inObject);
	}
	
	public void debug (string inMessage) {
		log (LogMsgType.DEBUG, inMessage, null);
	}
	
	public void debug (string inMessage, System.Object inObject) {
		log (LogMsgType.DEBUG, inMessage, inObject);
	}
	
	public void info (string inMessage) {
		log (LogMsgType.INFO, inMessage, null);
	}
	
	public void info (string inMessage, System.Object inObject) {
		log (LogMsgType.INFO, inMessage, inObject);
	}
	
	public void warn (string inMessage) {
		log (LogMsgType.WARNING, inMessage, null);
	}
	
	public void warn (string inMessage, System.Object inObject) {
		log (LogMsgType.WARNING, inMessage, inObject);
	}
	
	public void error (string inMessage) {
		log (LogMsgType.ERROR, inMessage, null);
	}
	
	public void error (string inMessage, System.Object inObject) {
		log (LogMsgType.ERROR, inMessage, inObject);
	}
	
	public void fatal (string inMessage) {
		log (LogMsgType.FATAL, inMessage, null);
	}
	
	public void fatal (string inMessage, System.Object inObject) {
		log (LogMsgType.FATAL, inMessage, inObject);
	}
	
}
