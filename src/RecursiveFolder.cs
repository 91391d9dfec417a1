/*
 * Walks a folder tree for Main in separate passes. GetRecursiveObjects fills the caller's lists
 * depth-first, adding subfolders before each folder's own files, and flags files that cannot be
 * opened exclusively. The delete methods then wipe the listed files and re-walk the tree to remove
 * folders.
 */
namespace LordaTo
{
	sealed class RecursiveFolder
	{
		public static void GetRecursiveObjects(string strFolder, ref System.Collections.ArrayList arrFolders, ref System.Collections.ArrayList arrFiles, ref System.Collections.ArrayList arrLockedFiles)
		{
			System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(strFolder);
			if (dirInfo.Exists)
			{
				System.IO.DirectoryInfo[] arrInfos = dirInfo.GetDirectories();

				arrFolders.Add(dirInfo.FullName);

				foreach (System.IO.DirectoryInfo folder in arrInfos)
				{
					GetRecursiveObjects(folder.FullName, ref arrFolders, ref arrFiles, ref arrLockedFiles);
				}

				foreach (System.IO.FileInfo file in dirInfo.GetFiles())
				{
					// A locked file is still added to arrFiles, so it appears in both lists.
					if (IsFileLocked(file.FullName))
					{
						arrLockedFiles.Add(file.FullName);
					}
					arrFiles.Add(file.FullName);
				}
			}
		}

		public static void DeleteRecursiveFolders(string strRootFolder)
		{
			System.IO.DirectoryInfo pRootFolder = new System.IO.DirectoryInfo(strRootFolder);
			if (pRootFolder.Exists)
			{
				if (pRootFolder.GetDirectories().Length == 0)
				{
					System.IO.Directory.Delete(strRootFolder);
				}
				else
				{
					System.IO.DirectoryInfo[] arrDirInfo = pRootFolder.GetDirectories();
					// Children are removed first so that each folder is empty when
					// Directory.Delete runs on it, since that call fails on a non-empty folder.
					for (int i = arrDirInfo.Length - 1; i >= 0; i--)
					{
						DeleteRecursiveFolders(arrDirInfo[i].FullName);
					}
					try
					{
						System.IO.Directory.Delete(strRootFolder);
					}
					catch
					{
						// After pumping messages, the exception is rethrown, so the failure still
						// reaches Main.
						System.Windows.Forms.Application.DoEvents();
						throw;
					}
				}
			}
		}

		public static void DeleteRecursiveFiles(ref System.Collections.ArrayList arrFiles)
		{
			for (int i = 0; i < arrFiles.Count; i++)
			{
				MainClass.WipeFile(arrFiles[i].ToString());
				System.Windows.Forms.Application.DoEvents();
			}
		}

		public static bool IsFileLocked(string strFileName)
		{
			System.IO.FileStream fs = null;
			try
			{
				// Opening for read-write with FileShare.None fails while any other handle is open.
				// Every failure, including a missing file or denied access, counts as locked.
				fs = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
				if (fs.CanWrite)
				{
					fs.Close();
					return false;
				}
				else
				{
					fs.Close();
					return true;
				}
			}
			catch
			{
				if (fs != null)
				{
					fs.Close();
				}
				return true;
			}
		}
	}
}
