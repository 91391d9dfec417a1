/*
 * Exercises the program end to end on throwaway trees under the temp folder. NewTree builds three
 * files and three folders below a random root. The tests then run Main directly, or drive frmError
 * in a separate process. They check what is left on disk, the console output and the exit code.
 */
using Xunit;

namespace LordaTo
{
	public class SecurityTests
	{
		private static string NewTree()
		{
			string strRoot = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(strRoot, "a", "b"));
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(strRoot, "c"));
			System.IO.File.WriteAllText(System.IO.Path.Combine(strRoot, "top.txt"), "secret");
			System.IO.File.WriteAllText(System.IO.Path.Combine(strRoot, "a", "b", "deep.txt"), new string('x', 10000));
			System.IO.File.WriteAllText(System.IO.Path.Combine(strRoot, "c", "side.txt"), "data");
			return strRoot;
		}

		[Fact]
		public void ReportErrorShowsTheErrorAndEndsTheProcessWhenTheWindowIsClosed()
		{
			// The form runs in a child csharp process because the test expects ReportError to end
			// the process with code 255 without returning, which would otherwise also stop the
			// test runner.
			System.Diagnostics.ProcessStartInfo pInfo = new System.Diagnostics.ProcessStartInfo("csharp", "-r:" + typeof(frmError).Assembly.Location + " -r:System.Windows.Forms -e 'LordaTo.frmError pForm = new LordaTo.frmError(); pForm.Shown += (sender, e) => { System.Console.Write(pForm.Controls[2].Text); pForm.Close(); }; try { throw new System.InvalidOperationException(\"test failure\"); } catch (System.Exception pException) { pForm.ReportError(pException); } System.Console.Write(\"returned\");'");
			pInfo.UseShellExecute = false;
			pInfo.RedirectStandardOutput = true;
			System.Diagnostics.Process pProcess = System.Diagnostics.Process.Start(pInfo);
			string strOutput = pProcess.StandardOutput.ReadToEnd();
			pProcess.WaitForExit();
			Assert.StartsWith("Program: Directory Password Security\r\n", strOutput);
			Assert.Contains("Message: test failure\r\n", strOutput);
			Assert.DoesNotContain("returned", strOutput);
			Assert.Equal(255, pProcess.ExitCode);
		}

		[Fact]
		public void MainWipesAndDeletesTheTree()
		{
			string strRoot = NewTree();
			string strLink = System.IO.Path.GetTempFileName();
			System.IO.File.Delete(strLink);
			// A hard link shares the file's data, so after Main deletes the original, the link
			// shows whether the bytes were overwritten; all 10000 must be zero.
			System.Diagnostics.Process.Start("ln", System.IO.Path.Combine(strRoot, "a", "b", "deep.txt") + " " + strLink).WaitForExit();
			MainClass.Main(new string[] { strRoot });
			Assert.False(System.IO.Directory.Exists(strRoot));
			Assert.Equal(new byte[10000], System.IO.File.ReadAllBytes(strLink));
			System.IO.File.Delete(strLink);
		}

		[Fact]
		public void MainListsLockedFilesAndDeletesNothing()
		{
			string strRoot = NewTree();
			string strLocked = System.IO.Path.Combine(strRoot, "c", "side.txt");
			System.IO.StringWriter pOut = new System.IO.StringWriter();
			System.IO.TextWriter pOldOut = System.Console.Out;
			System.Console.SetOut(pOut);
			// Holding side.txt open with no sharing makes IsFileLocked report it. Main must then
			// print only that path and leave all three files and folders.
			using (new System.IO.FileStream(strLocked, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None))
			{
				MainClass.Main(new string[] { strRoot });
			}
			System.Console.SetOut(pOldOut);
			Assert.Equal(strLocked + System.Environment.NewLine, pOut.ToString());
			Assert.Equal(3, System.IO.Directory.GetFiles(strRoot, "*", System.IO.SearchOption.AllDirectories).Length);
			Assert.Equal(3, System.IO.Directory.GetDirectories(strRoot, "*", System.IO.SearchOption.AllDirectories).Length);
			System.IO.Directory.Delete(strRoot, true);
		}

		private static void MakeErrorForm()
		{
			new frmError();
		}

		[Fact]
		public void FinalizedErrorFormLeavesProcessRunning()
		{
			// Creating the form in a separate method leaves no live reference, so it can be
			// collected and finalized; the test passes only if that does not end the process.
			MakeErrorForm();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}
	}
}
