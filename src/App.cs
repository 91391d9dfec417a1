/*
 * Returns the title from the assembly's title attribute, and throws if none is declared.
 */
namespace LordaTo
{
	sealed class App
	{
		public static string AppTitle()
		{
			return ((System.Reflection.AssemblyTitleAttribute)System.Attribute.GetCustomAttribute(typeof(App).Assembly, typeof(System.Reflection.AssemblyTitleAttribute))).Title;
		}
	}
}
