/*
 * Command-line client that parses options, checks them, sets the API key on the shared service
 * proxy, then creates a drop, uploads a file to one, or lists its assets. Option values are
 * written into local strings by the parser's delegates, so every check runs after Parse. Each path
 * ends the process with Environment.Exit: 0 on success, a negative constant on bad input, or the
 * service error number when a service call throws.
 */
namespace DropIOCmd
{
	using System;
	using System.IO;
	using NDesk.Options;
	using Dropio.Core;

	class Program
	{
		/// <summary>
		/// Exit codes for input failures; all are negative, while success exits 0.
		/// </summary>
		const int		ERR_APIKEY		= -1;
		const int		ERR_ACTION		= -2;
		const int		ERR_ACTIONTYPE	= -3;
		const int		ERR_ADMINPASSWORD= -4;
		const int		ERR_NOASSESTS	= -5;
		const int		ERR_NOPARAMS	= -6;

		public static void Main (string[] args)
		{
			Console.WriteLine ("DropIOCMD - Copyright Weldarel Software, 2010 (for StationRipper).  Version 1.0");

			bool show_help = false;
			string sAPIKey = "";
			string	sDropName = "";
			string	sAction = "";
			string	sFileName = "";
			string	sPassword = "";
			string	sComment = "";
			string  sCode = "";


			// Options ending in '=' take a value, which the delegate stores in the matching local;
			// an option not given keeps its empty-string default, and the later Length checks
			// treat that as absent.
			var p = new OptionSet () {
				{ "help|h|?",   "show this message and exit.", 
				   	v => show_help = v != null },
				{ "apikey=",   "API Key provided by drop.io", 
					delegate (string v) { sAPIKey = v; } },
				{ "dropname=", "Name of the drop to act upon", 
					delegate (string v) { sDropName = v; } },
				{ "action=",   "Action to perofrm (valid: create, upload, list", 
					delegate (string v) { sAction = v; } },
				{ "addfile=",   "Local filename to act upon", 
					delegate (string v) { sFileName = v; } },
				{ "password=",   "Drop's password", 
					delegate (string v) { sPassword = v; } },
				{ "code=",   "Premium code or template", 
					delegate (string v) { sCode = v; } },
				{ "comment=",   "Comment to add to file", 
					delegate (string v) { sComment = v; } },
			};

			try
			{
				// A required option given without a value raises OptionException, which exits with
				// ERR_NOPARAMS (-6).
				p.Parse (args);
			}
			catch (OptionException e)
			{
				Console.Write ("greet: ");
				Console.WriteLine (e.Message);
				Console.WriteLine ("Try `greet --help' for more information.");
				Environment.Exit (ERR_NOPARAMS);
				return;
			}

			// With no arguments at all, the help is printed and the exit code is ERR_NOPARAMS,
			// whereas --help on its own returns normally with 0.
			if(args.Length == 0)
			{
				ShowHelp (p);
				Environment.Exit (ERR_NOPARAMS);
				return;
			}

			if(show_help)
			{
				ShowHelp (p);
				return;
			}

			if(sAPIKey.Length == 0)
				sAPIKey = "YOUR_DROPIO_API_KEY";

			if( sAction.Length == 0)
			{
				Console.WriteLine ("A Action must be passed (create, upload, or list)");
				Environment.Exit (ERR_ACTION);
				return;
			}

			if( sDropName.Length == 0)
			{
				Console.WriteLine ("A Dropname must be passed");
				Environment.Exit (ERR_ACTION);
				return;
			}

			try
			{
				// Set on the shared proxy before the switch, so every Drop call below runs with
				// it.
				ServiceProxy.Instance.ServiceAdapter.ApiKey = sAPIKey;
				// Lower-cased, so 'Upload' and 'UPLOAD' reach the same case; any other text falls
				// to default and exits ERR_ACTIONTYPE (-3).
				switch(sAction.ToLower())
				{
				case	"create":
					if( sPassword.Length == 0)
					{
						Console.WriteLine ("A drop name and password must be passed to create a new drop");
						Environment.Exit (ERR_ADMINPASSWORD);
						return;
					}
					Drop	dNew = null;
					if(sCode.Length == 0)
						dNew = Drop.Create (sDropName, sPassword);
					else
						dNew = Drop.Create (sDropName, sPassword, sCode);
					Console.WriteLine ("Created drop " + dNew.Name);

					Environment.Exit (0);
					break;
				case	"upload":
					Drop	dlUpload = null;
					// The password is optional here and in list; when it is empty the drop is
					// looked up by name alone.
					if( sPassword.Length == 0)
						dlUpload = Drop.Find (sDropName);
					else
						dlUpload = Drop.Find (sDropName, sPassword);
					Console.WriteLine ("Uploading file " + sFileName);
					Asset	a = dlUpload.AddFile (sFileName);
					if(sComment.Length != 0)
					{
						a.CreateComment (sComment);
						a.Save ();
					}
					Console.WriteLine ("Finished uploading (" + a.Filesize.ToString () + " bytes)");
					Environment.Exit (0);
					break;
				case	"list":
					Drop	dlList = null;
					if( sPassword.Length == 0)
						dlList = Drop.Find (sDropName);
					else
						dlList = Drop.Find (sDropName, sPassword);
					var aList = dlList.GetAssets ();
					// A null result exits ERR_NOASSESTS (-5); an empty but non-null list prints
					// only the header and exits 0.
					if( aList != null)
					{
						Console.WriteLine ("Assets in " + sDropName + ":");
						foreach(Asset aFile in aList)
						{
							Console.WriteLine (aFile.Name + "\t" + aFile.CreatedAt.ToString ());
						}
						Environment.Exit (0);
					}
					else
					{
						Console.WriteLine ("No Assets in " + sDropName);
						Environment.Exit (ERR_NOASSESTS);
					}

					break;


				default:
					Console.Write ("Unknown action: " + sAction);
					Environment.Exit (ERR_ACTIONTYPE);
					break;
				}
			}
			catch ( ServiceException se)
			{
				Console.Write ("Error: "+se.Message);
				// The exit code is the ServiceError value cast to int.
				Environment.Exit ((int)se.ServiceError);
			}

		}

		static void ShowHelp (OptionSet p)
		{
			Console.WriteLine ("Usage: DropIOCMD [OPTIONS]");
			Console.WriteLine ();
			Console.WriteLine ("Options:");
			p.WriteOptionDescriptions (Console.Out);
		}
	}
}
