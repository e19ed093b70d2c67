/*
 * xUnit tests for the verification library and the console program. a known good case copied to
 * the output folder under cases/00001 is copied into temporary suites, renamed or broken as a test
 * needs, then checked either by calling VerifyTest directly or by running the program's entry
 * point with console output captured.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LibTestSuite;
using Xunit;

namespace VerifyTests.Tests
{
	public class ProgramTests
	{
		/// <summary>
		/// the good case must pass every check, so each test breaks exactly one thing
		/// </summary>
		private static string goodCase = Path.Combine(AppContext.BaseDirectory, "cases", "00001");

		private static string CopyCase(string suite, string id)
		{
			string dir = Path.Combine(suite, id);
			Directory.CreateDirectory(dir);
			foreach (string file in Directory.GetFiles(goodCase))
				File.Copy(file, Path.Combine(dir, Path.GetFileName(file).Replace("00001", id)));
			return dir;
		}

		private static string Run(params string[] args)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			// output goes to a buffer and the real console is restored in finally even if the
			// program throws, so later tests are not left writing into this buffer
			Console.SetOut(output);
			try
			{
				typeof(Arguments).Assembly.EntryPoint.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void SuiteReportsEachCase()
		{
			string suite = Directory.CreateTempSubdirectory().FullName;
			CopyCase(suite, "00001");
			// an empty 00002 directory has no settings file, so it is the case expected to be
			// reported as an error
			Directory.CreateDirectory(Path.Combine(suite, "00002"));
			string output = Run("-d", suite);
			Assert.Contains("suite has: 2 cases", output);
			Assert.Contains(".E", output);
			Assert.Contains("Error in Test Case 00002", output);
		}

		[Fact]
		public void CaseIsVerified()
		{
			Assert.Contains(Environment.NewLine + "." + Environment.NewLine, Run("-c", goodCase));
		}

		// one broken copy of the good case for each check; a null 'from' deletes the file
		[Theory]
		[InlineData("-settings.txt", "steps: 2", "steps: two")]
		[InlineData("-results.csv", "time,S1", "time,S2")]
		[InlineData("-results.csv", "10,1", "10,x")]
		[InlineData("-sbml-l3v1.xml", null, null)]
		[InlineData("-sbml-l3v1.xml", "level=\"3\"", "level=\"2\"")]
		[InlineData("-sbml-l3v1.xml", "id=\"S1\"", "id=\"S2\"")]
		public void BrokenRuleIsError(string suffix, string from, string to)
		{
			// a fresh temporary copy on each run keeps the edits away from the shipped good case
			string dir = CopyCase(Directory.CreateTempSubdirectory().FullName, "00001");
			string file = Path.Combine(dir, "00001" + suffix);
			// e.g. "steps: 2" becoming "steps: two" fails the whole-number check, and level 3
			// becoming 2 no longer matches the l3v1 file name
			if (from == null)
				File.Delete(file);
			else
				File.WriteAllText(file, File.ReadAllText(file).Replace(from, to));
			StringWriter writer = new StringWriter();
			// an empty version list checks every model found, so deleting the l3v1 model leaves
			// none, which is an error
			Assert.Equal(ResultType.Error, Util.VerifyTest(new TestCase(dir), writer, new List<string>()));
			Assert.NotEqual("", writer.ToString());
		}

		[Fact]
		public void MissingVersionIsWarning()
		{
			Arguments args = new Arguments(new string[] { "-s", "l2v1", "l3v1" });
			StringWriter writer = new StringWriter();
			// only l3v1 exists in the good case, so l2v1 is missing
			Assert.Equal(ResultType.Warning, Util.VerifyTest(new TestCase(goodCase), writer, args.Versions));
			// the writer must hold only the missing-version line, so the l3v1 model must raise no
			// fault
			Assert.Equal("no SBML file for l2v1" + Environment.NewLine, writer.ToString());
		}
	}
}
