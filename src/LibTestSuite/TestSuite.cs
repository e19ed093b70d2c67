/*
 * collects every subdirectory of a suite directory as a test case, without checking its contents,
 * and enumerates them in ordinal name order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace LibTestSuite
{
	public class TestSuite : IEnumerable<TestCase>
	{
		#region Members
		private List<TestCase> cases;
		#endregion
		#region Properties
		public int NumCases
		{
			get { return cases.Count; }
		}
		#endregion

		public TestSuite(string directory)
		{
			this.cases = new List<TestCase>();
			string[] dirs = Directory.GetDirectories(directory);
			// ordinal sorting keeps the case order independent of culture and of the order the
			// file system lists entries, e.g. 00002 comes before 00010
			Array.Sort(dirs, StringComparer.Ordinal);
			foreach (string dir in dirs)
				this.cases.Add(new TestCase(dir));
		}

		public IEnumerator<TestCase> GetEnumerator()
		{
			return this.cases.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
