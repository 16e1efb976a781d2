using System.Collections.Generic;

/// <summary>
/// A compilation of useful static methods that didn't have a better home to call home.
/// </summary>
public class PFUtils
{
	/// <summary>
	/// Converts a list of strings into a csv separated string.
	/// </summary>
	/// <returns>The list to string.</returns>
	/// <param name="list">List.</param>
	public static string ListToString( IList<string> list ) {
		string returnVal = string.Empty;
		int index = 0;
		foreach( string str in list ) {
			returnVal += str;
			if( index < list.Count - 1 ) {
				returnVal += ",";
			}
			index++;
		}
		return returnVal;
	}
}
