using System.Linq;
using UnityEditor.XCodeAPI;
using Xunit;

namespace Game.Tests
{
	public class XcodeTests
	{
		[Fact]
		public void FileListWritesCommentedGuidsThatReadBack()
		{
			var comments = new GUIDToCommentMap();
			var files = new FileGUIDListBase();
			files.file.Add("0123456789ABCDEF01234567");
			files.file.Add("89abcdef0123456789abcdef");
			comments.Add(files.file[0], "main.m in Sources");
			// Adding a second comment for the same GUID keeps the first, as the expected main.m
			// output shows.
			comments.Add(files.file[0], "other.m in Sources");

			var lines = files.file.Select(g => CommentedGUID.Write(g, comments)).ToArray();
			Assert.Equal(new[] { "0123456789ABCDEF01234567 /* main.m in Sources */", "89abcdef0123456789abcdef" }, lines);
			// Reading back strips the comment and keeps the digits' case.
			Assert.Equal(files.file, lines.Select(CommentedGUID.ReadString));
			comments.Remove(files.file[0]);
			// With its comment removed, a GUID is written bare.
			Assert.Equal(files.file[0], CommentedGUID.Write(files.file[0], comments));
		}

		[Theory]
		[InlineData("\t0123456789ABCDEF01234567 /* x */ ", "0123456789ABCDEF01234567")]
		[InlineData("0123456789ABCDEF0123456", "")]
		[InlineData("0123456789ABCDEF01234567 x", "")]
		[InlineData("G123456789ABCDEF01234567", "")]
		public void OnlyALineOfA24DigitHexGuidIsRead(string line, string guid)
		{
			Assert.Equal(guid, CommentedGUID.ReadString(line));
		}
	}
}
