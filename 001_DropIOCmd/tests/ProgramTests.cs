/*
 * Runs the DropIOCmd program end to end as a child dotnet process and checks its exit code and
 * standard output. Each run sets DROPIO_STORE to a temp folder owned by the test instance, so
 * drops created by earlier runs in one test are visible to later ones. Failures from the drop
 * service come back as the numeric ServiceError value, while argument problems give fixed negative
 * codes.
 */
namespace DropIOCmd.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using Dropio.Core;
	using Xunit;

	/// <summary>
	/// Main ends every run with Environment.Exit, so each run is a process of its own.
	/// </summary>
	public class ProgramTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with an empty store and
		/// must create its own drop, as UploadAndList does.
		/// </summary>
		readonly string store = Directory.CreateTempSubdirectory ().FullName;

		(int, string) Run (params string[] args)
		{
			var psi = new ProcessStartInfo ("dotnet") { RedirectStandardOutput = true };
			psi.ArgumentList.Add (Path.Combine (AppContext.BaseDirectory, "DropIOCmd.dll"));
			foreach (string a in args)
				psi.ArgumentList.Add (a);
			psi.Environment["DROPIO_STORE"] = store;
			using var p = Process.Start (psi);
			// Output is read to the end before WaitForExit, so a full pipe cannot stall the child.
			string output = p.StandardOutput.ReadToEnd ();
			p.WaitForExit ();
			// Linux reports exit codes modulo 256; sbyte gives the negative ones back.
			return ((sbyte)p.ExitCode, output);
		}

		[Fact]
		public void HelpAndNoArguments ()
		{
			var (code, output) = Run ("--help");
			Assert.Equal (0, code);
			Assert.Contains ("--dropname=VALUE", output);
			(code, output) = Run ();
			// With no arguments the program prints its usage and exits with -6, the same code as a
			// missing option value.
			Assert.Equal (-6, code);
			Assert.Contains ("Usage: DropIOCMD [OPTIONS]", output);
		}

		[Fact]
		public void MissingOptionValue ()
		{
			var (code, output) = Run ("--action", "list", "--apikey");
			Assert.Equal (-6, code);
			Assert.Contains ("Missing required value for option '--apikey'", output);
		}

		[Fact]
		public void ActionAndDropNameAreChecked ()
		{
			Assert.Equal (-2, Run ("--dropname", "d").Item1);
			Assert.Equal (-2, Run ("--action", "list").Item1);
			// A delete with both options gets -3, not the -2 given for a missing action or drop
			// name.
			Assert.Equal (-3, Run ("--action", "delete", "--dropname", "d").Item1);
		}

		[Fact]
		public void Create ()
		{
			var (code, output) = Run ("--action", "create", "--dropname", "d", "--password", "pw");
			Assert.Equal (0, code);
			Assert.Contains ("Created drop d", output);
			// Creating without a password gives -4, and repeating the first create hits BadRequest
			// because drop d already exists.
			Assert.Equal (-4, Run ("--action", "create", "--dropname", "e").Item1);
			Assert.Equal ((int)ServiceError.BadRequest, Run ("--action", "create", "--dropname", "d", "--password", "pw").Item1);
			Assert.Equal ((int)ServiceError.NotAuthorized, Run ("--action", "create", "--dropname", "e", "--password", "pw", "--code", "c").Item1);
		}

		[Fact]
		public void UploadAndList ()
		{
			Run ("--action", "create", "--dropname", "d", "--password", "pw");
			string small = Path.Combine (store, "small.txt"), large = Path.Combine (store, "large.bin");
			File.WriteAllText (small, "hello");
			File.WriteAllBytes (large, new byte[1000]);
			var (code, output) = Run ("--action", "upload", "--dropname", "d", "--password", "pw", "--addfile", small, "--comment", "a note");
			Assert.Equal (0, code);
			Assert.Contains ("(5 bytes)", output);
			(code, output) = Run ("--action", "upload", "--dropname", "d", "--addfile", large);
			Assert.Equal (0, code);
			Assert.Contains ("(1000 bytes)", output);
			(code, output) = Run ("--action", "list", "--dropname", "d", "--password", "pw");
			Assert.Equal (0, code);
			Assert.Contains ("Assets in d:\n", output);
			Assert.Contains ("\nsmall.txt\t", output);
			Assert.Contains ("\nlarge.bin\t", output);
			// The banner, the header and the two files; the comment is not an asset.
			Assert.Equal (4, output.Trim ().Split ('\n').Length);
			Assert.Equal ((int)ServiceError.NotAuthorized, Run ("--action", "list", "--dropname", "d", "--password", "no").Item1);
			Assert.Equal ((int)ServiceError.NotFound, Run ("--action", "list", "--dropname", "none").Item1);
		}
	}
}
