/*
 * Turns command-line flags into the directory and version choices for the verifier. The
 * constructor parses at once, and a -d or -c path that does not exist prints usage and ends the
 * process with exit code 1. The Has* and IsValid properties check the directories again on each
 * read, so IsValid is what rejects a run that names neither directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VerifyTests
{
	public class Arguments
	{
		#region Members
		private string testSuiteDir;
		private bool testAllVersions;
		private List<string> versions;
		private string testCaseDir;
		#endregion
		#region Properties
		public string TestSuiteDirectory
		{
			get { return testSuiteDir; }
			set { testSuiteDir = value; }
		}
		public bool TestAllVersions
		{
			get { return testAllVersions; }
			set { testAllVersions = value; }
		}
		public List<string> Versions
		{
			get { return versions; }
			set { versions = value; }
		}
		public Arguments(string[] args)
		{
			this.ParseArgs(args);
		}

		public bool HasVersions
		{
			get { return (this.Versions != null && this.Versions.Count > 0); }
		}
		public bool HasSuite
		{
			get { return (!string.IsNullOrEmpty(this.TestSuiteDirectory) && Directory.Exists(this.TestSuiteDirectory)); }
		}
		public bool HasCase
		{
			get { return (!string.IsNullOrEmpty(this.TestCaseDirectory) && Directory.Exists(this.TestCaseDirectory)); }
		}
		public string TestCaseDirectory
		{
			get { return testCaseDir; }
			set { testCaseDir = value; }
		}
		public bool IsValid
		{
			get { return (this.HasSuite || this.HasCase); }
		}
		#endregion

		public void ParseArgs(string[] args)
		{
			// Versions is replaced on every call, so it is never null afterwards and repeated
			// parsing does not add to earlier versions.
			this.Versions = new List<string>();
			for (int n = 0; n < args.Length; n++)
			{
				// Only the flag is lowercased; nextArg keeps its case for paths and version names.
				// n is not advanced past a value, so the value is also tested as a flag on the
				// next pass.
				string arg = args[n].ToLowerInvariant();
				bool secondValueExist = (n + 1 < args.Length);
				string nextArg = secondValueExist ? args[n + 1] : null;
				if ((arg == "--dir" || arg == "-d") && secondValueExist)
				{
					this.TestSuiteDirectory = nextArg;
					if (!Directory.Exists(this.TestSuiteDirectory))
						this.PrintUsageAndExit();
				}
				else if ((arg == "--case" || arg == "-c") && secondValueExist)
				{
					this.TestCaseDirectory = nextArg;
					if (!Directory.Exists(this.TestCaseDirectory))
						this.PrintUsageAndExit();
				}
				else if (arg == "-a" || arg == "--all-levels-and-versions")
				{
					this.TestAllVersions = true;
				}
				else if ((arg == "-s" || arg == "--specific-versions") && secondValueExist)
				{
					// -s takes every remaining argument as a version and stops parsing, so it must
					// come last; for example '-d suite -s l2v1 l3v1' gives Versions [l2v1, l3v1].
					this.TestAllVersions = false;
					for (int i = n + 1; i < args.Length; i++)
					{
						this.Versions.Add(args[i]);
					}
					return;
				}
			}
		}

		public void PrintUsageAndExit()
		{
			// Continuation lines are indented by the width of the prefix so the options line up.
			string indent = new string(' ', "Usage: VerifyTests   ".Length);
			Console.WriteLine("Usage: VerifyTests   " +
				"[--dir | -d <test cases directory>]" + Environment.NewLine +
				indent + "[--case | -c <test case directory>]" + Environment.NewLine +
				indent + "[--all-levels-and-versions | -a]" + Environment.NewLine +
				indent + "[--specific-versions | -s <list of  versions i.e l2v1>]");
			Environment.Exit(1);
		}
	}
}
