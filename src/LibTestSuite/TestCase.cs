/*
 * wraps one case directory, and the id is the directory's own name, which prefixes each file the
 * checks look for
 */
using System.IO;

namespace LibTestSuite
{
	public class TestCase
	{
		#region Members
		private string id;
		private string directory;
		#endregion
		#region Properties
		public string Id
		{
			get { return id; }
		}
		public string Directory
		{
			get { return directory; }
		}
		#endregion

		public TestCase(string directory)
		{
			this.directory = directory;
			this.id = new DirectoryInfo(directory).Name;
		}
	}
}
