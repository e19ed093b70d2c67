/*
 * Verifies one test case or a whole suite chosen on the command line. It prints a progress
 * character per case and buffers the captured output of each warning or error, then shows that
 * buffer once all cases finish. A valid case directory wins over a suite directory when both are
 * given. Any exception writes its message and stack trace to standard error, and 'Done' is still
 * printed afterwards.
 */
using System;
using System.Text;
using System.IO;
using LibTestSuite;

namespace VerifyTests
{
	class Program
	{
		static void Main(string[] args)
		{
			try
			{
				Arguments myArgs = ParseArgs(args);
				// PrintUsageAndExit ends the process, so an invalid run never prints 'Done'.
				if (!myArgs.IsValid)
					myArgs.PrintUsageAndExit();

				StringBuilder buf = new StringBuilder();

				if (myArgs.HasCase)
				{
					Console.WriteLine("... reading case");
					TestCase tc = new TestCase(myArgs.TestCaseDirectory);
					using (StringWriter writer = new StringWriter())
					{
						// Each case gets its own StringWriter, so only that case's diagnostics
						// reach the buffer; Versions is empty when -s was not given.
						ResultType res = Util.VerifyTest(tc, writer, myArgs.Versions);
						writer.Flush();

						switch (res)
						{
							case ResultType.Success:
								{
									Console.Write(".");
									break;
								}
							case ResultType.Warning:
								{
									Console.Write("W");
									buf.AppendLine("Warning in Test Case " + tc.Id);
									buf.AppendLine("==================================");
									buf.AppendLine(writer.ToString());
									break;
								}
							case ResultType.Error:
							// Any result other than Success or Warning is reported as an error.
							default:
								{
									Console.Write("E");
									buf.AppendLine("Error in Test Case " + tc.Id);
									buf.AppendLine("==================================");
									buf.AppendLine(writer.ToString());
									break;
								}
						}
					}
				}
				else
				{
					Console.WriteLine("Verify Test suite from : " + myArgs.TestSuiteDirectory);
					Console.WriteLine("... reading suite");
					TestSuite suite = new TestSuite(myArgs.TestSuiteDirectory);
					Console.WriteLine("... suite has: {0} cases", suite.NumCases);

					foreach (TestCase tc in suite)
					{
						using (StringWriter writer = new StringWriter())
						{
							ResultType res = Util.VerifyTest(tc, writer, myArgs.Versions);
							writer.Flush();

							switch (res)
							{
								case ResultType.Success:
									{
										Console.Write(".");
										break;
									}
								case ResultType.Warning:
									{
										Console.Write("W");
										buf.AppendLine("Warning in Test Case " + tc.Id);
										buf.AppendLine("==================================");
										buf.AppendLine(writer.ToString());
										break;
									}
								case ResultType.Error:
								default:
									{
										Console.Write("E");
										buf.AppendLine("Error in Test Case " + tc.Id);
										buf.AppendLine("==================================");
										buf.AppendLine(writer.ToString());
										break;
									}
							}
						}
					}
				}
				Console.WriteLine();
				Console.WriteLine(buf.ToString());
				Console.WriteLine();

			}
			catch (Exception e)
			{
				Console.WriteLine();
				Console.WriteLine();
				Console.Error.WriteLine("Errors occured: " + e.Message);
				Console.Error.WriteLine(e.StackTrace);
			}
			Console.WriteLine();
			Console.WriteLine("Done");
		}

		static Arguments ParseArgs(string[] args)
		{
			return new Arguments(args);
		}
	}
}
