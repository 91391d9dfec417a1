/*
 * Loads an image from a manifest resource, prefixing the given name with the namespace.
 */
namespace LordaTo
{
	sealed class EmbedRes
	{
		public static object GetEmbeddedResource(string strName)
		{
			return System.Drawing.Image.FromStream(typeof(EmbedRes).Assembly.GetManifestResourceStream("LordaTo." + strName));
		}
	}
}
