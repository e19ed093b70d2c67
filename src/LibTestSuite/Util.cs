/*
 * verifies one test case's files: a settings file giving steps and variables, a results table, and
 * SBML models. the settings are read first, and if they fail the other checks are skipped because
 * they compare against steps and variables. each fault is written to the writer as "file: fault"
 * and counted. the case ends as Error on any fault, Warning when only a requested version's model
 * is absent, and Success otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace LibTestSuite
{
	public class Util
	{
		public static ResultType VerifyTest(TestCase tc, TextWriter writer, List<string> versions)
		{
			int errors = 0;
			// -1 stays only if steps fail to parse, and the early return then stops it from being
			// used
			int steps = -1;
			string variables = null;
			string file = tc.Id + "-settings.txt";
			try
			{
				Dictionary<string, string> settings = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(Path.Combine(tc.Directory, file)))
				{
					// split at the first colon only, so values may hold colons; lines without a
					// colon are ignored and a repeated key overwrites the earlier one
					string[] pair = line.Split(new char[] { ':' }, 2);
					if (pair.Length == 2)
						settings[pair[0].Trim().ToLowerInvariant()] = pair[1].Replace(" ", "");
				}
				// NumberStyles.None accepts digits only, so "two", "-1" or "2.0" fail, and a
				// missing key passes null, which TryParse rejects
				if (!int.TryParse(settings.GetValueOrDefault("steps"), NumberStyles.None, CultureInfo.InvariantCulture, out steps))
					errors += Report(writer, file, "steps is not a whole number");
				if (!settings.TryGetValue("variables", out variables))
					errors += Report(writer, file, "no variables");
			}
			catch (Exception e)
			{
				// a missing or unreadable settings file ends up here as a single fault
				errors += Report(writer, file, e.Message);
			}
			// the other files are checked against the settings
			if (errors > 0)
				return ResultType.Error;

			file = tc.Id + "-results.csv";
			try
			{
				List<string> lines = new List<string>(File.ReadAllLines(Path.Combine(tc.Directory, file)));
				// blank lines are dropped before counting, so trailing empty lines do not change
				// the row count, and an empty file makes lines[0] throw, reported below
				lines.RemoveAll(string.IsNullOrWhiteSpace);
				string header = lines[0].Replace(" ", "");
				// "time" may be in any case, but the rest must equal "," plus the variables
				// exactly, both with spaces removed, e.g. variables S1,S2 need "time,S1,S2"
				if (!header.StartsWith("time", StringComparison.OrdinalIgnoreCase) || header.Substring(4) != "," + variables)
					errors += Report(writer, file, "header is not time," + variables);
				// the header, the initial row and one row per step, so steps 2 needs 4 lines
				if (lines.Count != steps + 2)
					errors += Report(writer, file, (lines.Count - 1) + " rows, not steps + 1 = " + (steps + 1));
				for (int n = 1; n < lines.Count; n++)
				{
					string[] values = lines[n].Split(',');
					// a row passes only with as many columns as the header and every value a
					// number in invariant format
					bool numbers = (values.Length == header.Split(',').Length);
					foreach (string value in values)
						numbers = numbers && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
					if (!numbers)
						errors += Report(writer, file, "row " + n + " has not one number a column");
				}
			}
			catch (Exception e)
			{
				errors += Report(writer, file, e.Message);
			}

			bool warning = false;
			List<string> models = new List<string>();
			// an empty list of versions (no option, or -a) stands for all levels and versions
			foreach (string version in versions)
			{
				// the version is used as given, e.g. l3v1 for case 00001 gives 00001-sbml-l3v1.xml
				string model = Path.Combine(tc.Directory, tc.Id + "-sbml-" + version + ".xml");
				if (File.Exists(model))
					models.Add(model);
				else
				{
					writer.WriteLine("no SBML file for " + version);
					warning = true;
				}
			}
			if (versions.Count == 0)
			{
				// the wildcard picks up every level and version present, and a missing model is an
				// error only here, while a named missing version is just a warning
				models.AddRange(Directory.GetFiles(tc.Directory, tc.Id + "-sbml-l*v*.xml"));
				models.Sort(StringComparer.Ordinal);
				if (models.Count == 0)
					errors += Report(writer, tc.Id + "-sbml-l*v*.xml", "no SBML file");
			}
			foreach (string model in models)
			{
				file = Path.GetFileName(model);
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(model);
					XmlElement root = doc.DocumentElement;
					// the level and version attributes must rebuild the file name, so a file named
					// l3v1 whose root says level 2 fails
					if (root.Name != "sbml" || file != tc.Id + "-sbml-l" + root.GetAttribute("level") + "v" + root.GetAttribute("version") + ".xml")
						errors += Report(writer, file, "root is not the sbml of its file name's level and version");
					foreach (string variable in variables.Split(','))
					{
						// each variable must appear as an id or name attribute on some element
						// anywhere in the model
						if (doc.SelectSingleNode("//*[@id='" + variable + "' or @name='" + variable + "']") == null)
							errors += Report(writer, file, "no id or name " + variable);
					}
				}
				catch (Exception e)
				{
					errors += Report(writer, file, e.Message);
				}
			}
			if (errors > 0)
				return ResultType.Error;
			// errors outrank the warning from a requested version that has no model
			return warning ? ResultType.Warning : ResultType.Success;
		}

		/// <summary>
		/// returns 1 so callers can add it straight to their error count
		/// </summary>
		private static int Report(TextWriter writer, string file, string fault)
		{
			writer.WriteLine(file + ": " + fault);
			return 1;
		}
	}
}
