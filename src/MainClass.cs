/*
 * Deletes the folder named by the first argument along with everything under it. It first collects
 * the folder's folders and files and lists the locked files. If any file is locked, it prints each
 * locked path and deletes nothing. Otherwise it zero-overwrites and deletes every file, then
 * removes the emptied folders. Any exception, including a missing argument, goes to
 * frmError.ReportError.
 */
namespace LordaTo
{
	sealed class MainClass
	{
		public const string vbCrLf = "\r\n";

		[System.STAThread]
		public static void Main(string[] args)
		{
			try
			{
				System.Collections.ArrayList arrFolders = new System.Collections.ArrayList();
				System.Collections.ArrayList arrFiles = new System.Collections.ArrayList();
				System.Collections.ArrayList arrLockedFiles = new System.Collections.ArrayList();
				RecursiveFolder.GetRecursiveObjects(args[0], ref arrFolders, ref arrFiles, ref arrLockedFiles);
				if (arrLockedFiles.Count > 0)
				{
					foreach (string strFile in arrLockedFiles)
					{
						System.Console.WriteLine(strFile);
					}
				}
				else
				{
					RecursiveFolder.DeleteRecursiveFiles(ref arrFiles);
					RecursiveFolder.DeleteRecursiveFolders(args[0]);
				}
			}
			catch (System.Exception e)
			{
				new frmError().ReportError(e);
			}
		}

		public static void WaitCursor(System.Windows.Forms.Form pForm)
		{
			pForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
		}

		public static void DefaultCursor(System.Windows.Forms.Form pForm)
		{
			pForm.Cursor = System.Windows.Forms.Cursors.Default;
		}

		public static void WipeFile(string strFileName)
		{
			System.IO.FileStream fs = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.None);
			byte[] arrZeros = new byte[4096];
			// Writes zeros in 4096-byte blocks over the file's existing length, trimming the last
			// block. A 10000-byte file gets 4096, 4096 and then 1808 bytes.
			for (long i = 0; i < fs.Length; i += arrZeros.Length)
			{
				fs.Write(arrZeros, 0, (int)System.Math.Min(arrZeros.Length, fs.Length - i));
			}
			// Flush(true) forces the zeros to disk before the file is closed and deleted.
			fs.Flush(true);
			fs.Close();
			System.IO.File.Delete(strFileName);
		}
	}
}
