// Stand-in for the drop.io service and its client library, both gone: drops are kept as folders
// on this machine, in DROPIO_STORE or else in "dropio" under the system temp folder.
namespace Dropio.Core
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// Every value is nonzero, since the program exits with it on failure.
	/// </summary>
	public enum ServiceError
	{
		BadRequest = 1,
		NotAuthorized = 2,
		NotFound = 3,
	}

	public class ServiceException : Exception
	{
		public ServiceError ServiceError { get; private set; }

		public ServiceException (ServiceError error, string message) : base (message)
		{
			ServiceError = error;
		}
	}

	/// <summary>
	/// Holds the API key; sign-in is not rebuilt, so it is not checked.
	/// </summary>
	public class ServiceAdapter
	{
		public string ApiKey { get; set; }
	}

	public class ServiceProxy
	{
		public static readonly ServiceProxy Instance = new ServiceProxy ();
		public readonly ServiceAdapter ServiceAdapter = new ServiceAdapter ();
	}

	/// <summary>
	/// A drop is a folder: its password, a "files" folder of assets, and a NAME.comment per comment.
	/// </summary>
	public class Drop
	{
		static readonly string Store = Environment.GetEnvironmentVariable ("DROPIO_STORE") ?? Path.Combine (Path.GetTempPath (), "dropio");
		readonly string dir;

		public string Name { get; private set; }

		Drop (string name)
		{
			Name = name;
			dir = Path.Combine (Store, name);
		}

		public static Drop Create (string name, string password)
		{
			var d = new Drop (name);
			if (Directory.Exists (d.dir))
				throw new ServiceException (ServiceError.BadRequest, "Drop name " + name + " is taken");
			Directory.CreateDirectory (Path.Combine (d.dir, "files"));
			File.WriteAllText (Path.Combine (d.dir, "password"), password);
			return d;
		}

		/// <summary>
		/// A premium code is a purchase; this stand-in is unpaid and refuses every code.
		/// </summary>
		public static Drop Create (string name, string password, string code)
		{
			throw new ServiceException (ServiceError.NotAuthorized, "Premium code " + code + " is not valid");
		}

		public static Drop Find (string name)
		{
			var d = new Drop (name);
			if (!Directory.Exists (d.dir))
				throw new ServiceException (ServiceError.NotFound, "Drop " + name + " not found");
			return d;
		}

		public static Drop Find (string name, string password)
		{
			var d = Find (name);
			if (File.ReadAllText (Path.Combine (d.dir, "password")) != password)
				throw new ServiceException (ServiceError.NotAuthorized, "Wrong password for drop " + name);
			return d;
		}

		public Asset AddFile (string path)
		{
			var a = new Asset (dir, Path.GetFileName (path));
			File.WriteAllBytes (a.file, File.ReadAllBytes (path));
			return a;
		}

		public List<Asset> GetAssets ()
		{
			var assets = new List<Asset> ();
			foreach (string f in Directory.GetFiles (Path.Combine (dir, "files")))
				assets.Add (new Asset (dir, Path.GetFileName (f)));
			return assets;
		}
	}

	public class Asset
	{
		readonly string dropDir;
		internal readonly string file;
		string comment;

		internal Asset (string dropDir, string name)
		{
			this.dropDir = dropDir;
			file = Path.Combine (dropDir, "files", name);
			Name = name;
		}

		public string Name { get; private set; }
		public long Filesize { get { return new FileInfo (file).Length; } }
		public DateTime CreatedAt { get { return File.GetLastWriteTime (file); } }

		public void CreateComment (string text)
		{
			comment = text;
		}

		public void Save ()
		{
			if (comment != null)
				File.WriteAllText (Path.Combine (dropDir, Name + ".comment"), comment);
		}
	}
}
