using System.Globalization;

namespace OqHOZm4N4LGWwXyIuB
{
	/// <summary>
	/// Hidden-string lookup of LevelDatabase: answers each key with the key itself as text.
	/// </summary>
	internal static class qAjWyAy0ZDyAkXXVMk
	{
		public static string xc1BVZRu0Y(int key)
		{
			return key.ToString(CultureInfo.InvariantCulture);
		}
	}
}
