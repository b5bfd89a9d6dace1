/*
 * Holds one shared lookup table for PDF417 text encoding. The table maps each single character to
 * a group letter (A to D) and a numeric value within that group, with every cell stored as a
 * string. The table is built once in the private constructor when the type initializes its static
 * instance. Callers obtain that instance through the static accessor and read the table from it.
 */
namespace Lorsavel.BarcodeStudio.TD
{
	internal class _CodeWord_PDF417
	{
		/// <summary>
		/// Each row has three columns: [0] is the character, [1] is the group letter, and [2] is
		/// the value as a decimal string that callers must parse. There are 98 rows, and each
		/// character appears in only one row.
		/// </summary>
		internal readonly string[,] TextCodes;
		
		/// <summary>
		/// The constructor is private, so the static field below is the only place an instance is
		/// ever created.
		/// </summary>
		private _CodeWord_PDF417()
		{
			// Groups A and B hold the upper and lower case letters at values 0 to 25. Group C
			// holds the digits at 0 to 9, then a few symbols, with space at 26. Group C leaves
			// some values unlisted, for example 11 to 14, so no code may treat its values as
			// contiguous. Group D runs without gaps from 0 to 28 and includes the control
			// characters "\r", "\t" and "\n". The lookup order is A, B, C, D, and each group's
			// rows are sorted by value.
			string[,] local1 = new string[,] {
				{
					 "A", 
					 "A", 
					 "0"
				}, {
					 "B", 
					 "A", 
					 "1"
				}, {
					 "C", 
					 "A", 
					 "2"
				}, {
					 "D", 
					 "A", 
					 "3"
				}, {
					 "E", 
					 "A", 
					 "4"
				}, {
					 "F", 
					 "A", 
					 "5"
				}, {
					 "G", 
					 "A", 
					 "6"
				}, {
					 "H", 
					 "A", 
					 "7"
				}, {
					 "I", 
					 "A", 
					 "8"
				}, {
					 "J", 
					 "A", 
					 "9"
				}, {
					 "K", 
					 "A", 
					 "10"
				}, {
					 "L", 
					 "A", 
					 "11"
				}, {
					 "M", 
					 "A", 
					 "12"
				}, {
					 "N", 
					 "A", 
					 "13"
				}, {
					 "O", 
					 "A", 
					 "14"
				}, {
					 "P", 
					 "A", 
					 "15"
				}, {
					 "Q", 
					 "A", 
					 "16"
				}, {
					 "R", 
					 "A", 
					 "17"
				}, {
					 "S", 
					 "A", 
					 "18"
				}, {
					 "T", 
					 "A", 
					 "19"
				}, {
					 "U", 
					 "A", 
					 "20"
				}, {
					 "V", 
					 "A", 
					 "21"
				}, {
					 "W", 
					 "A", 
					 "22"
				}, {
					 "X", 
					 "A", 
					 "23"
				}, {
					 "Y", 
					 "A", 
					 "24"
				}, {
					 "Z", 
					 "A", 
					 "25"
				}, {
					 "a", 
					 "B", 
					 "0"
				}, {
					 "b", 
					 "B", 
					 "1"
				}, {
					 "c", 
					 "B", 
					 "2"
				}, {
					 "d", 
					 "B", 
					 "3"
				}, {
					 "e", 
					 "B", 
					 "4"
				}, {
					 "f", 
					 "B", 
					 "5"
				}, {
					 "g", 
					 "B", 
					 "6"
				}, {
					 "h", 
					 "B", 
					 "7"
				}, {
					 "i", 
					 "B", 
					 "8"
				}, {
					 "j", 
					 "B", 
					 "9"
				}, {
					 "k", 
					 "B", 
					 "10"
				}, {
					 "l", 
					 "B", 
					 "11"
				}, {
					 "m", 
					 "B", 
					 "12"
				}, {
					 "n", 
					 "B", 
					 "13"
				}, {
					 "o", 
					 "B", 
					 "14"
				}, {
					 "p", 
					 "B", 
					 "15"
				}, {
					 "q", 
					 "B", 
					 "16"
				}, {
					 "r", 
					 "B", 
					 "17"
				}, {
					 "s", 
					 "B", 
					 "18"
				}, {
					 "t", 
					 "B", 
					 "19"
				}, {
					 "u", 
					 "B", 
					 "20"
				}, {
					 "v", 
					 "B", 
					 "21"
				}, {
					 "w", 
					 "B", 
					 "22"
				}, {
					 "x", 
					 "B", 
					 "23"
				}, {
					 "y", 
					 "B", 
					 "24"
				}, {
					 "z", 
					 "B", 
					 "25"
				}, {
					 "0", 
					 "C", 
					 "0"
				}, {
					 "1", 
					 "C", 
					 "1"
				}, {
					 "2", 
					 "C", 
					 "2"
				}, {
					 "3", 
					 "C", 
					 "3"
				}, {
					 "4", 
					 "C", 
					 "4"
				}, {
					 "5", 
					 "C", 
					 "5"
				}, {
					 "6", 
					 "C", 
					 "6"
				}, {
					 "7", 
					 "C", 
					 "7"
				}, {
					 "8", 
					 "C", 
					 "8"
				}, {
					 "9", 
					 "C", 
					 "9"
				}, {
					 "&", 
					 "C", 
					 "10"
				}, {
					 "#", 
					 "C", 
					 "15"
				}, {
					 "+", 
					 "C", 
					 "20"
				}, {
					 "%", 
					 "C", 
					 "21"
				}, {
					 "=", 
					 "C", 
					 "23"
				}, {
					 "^", 
					 "C", 
					 "24"
				}, {
					 " ", 
					 "C", 
					 "26"
				}, {
					 ";", 
					 "D", 
					 "0"
				}, {
					 "<", 
					 "D", 
					 "1"
				}, {
					 ">", 
					 "D", 
					 "2"
				}, {
					 "@", 
					 "D", 
					 "3"
				}, {
					 "[", 
					 "D", 
					 "4"
				}, {
					 "\\", 
					 "D", 
					 "5"
				}, {
					 "]", 
					 "D", 
					 "6"
				}, {
					 "_", 
					 "D", 
					 "7"
				}, {
					 "`", 
					 "D", 
					 "8"
				}, {
					 "~", 
					 "D", 
					 "9"
				}, {
					 "!", 
					 "D", 
					 "10"
				}, {
					 "\r", 
					 "D", 
					 "11"
				}, {
					 "\t", 
					 "D", 
					 "12"
				}, {
					 ",", 
					 "D", 
					 "13"
				}, {
					 ":", 
					 "D", 
					 "14"
				}, {
					 "\n", 
					 "D", 
					 "15"
				}, {
					 "-", 
					 "D", 
					 "16"
				}, {
					 ".", 
					 "D", 
					 "17"
				}, {
					 "$", 
					 "D", 
					 "18"
				}, {
					 "/", 
					 "D", 
					 "19"
				}, {
					 "\"", 
					 "D", 
					 "20"
				}, {
					 "|", 
					 "D", 
					 "21"
				}, {
					 "*", 
					 "D", 
					 "22"
				}, {
					 "(", 
					 "D", 
					 "23"
				}, {
					 ")", 
					 "D", 
					 "24"
				}, {
					 "?", 
					 "D", 
					 "25"
				}, {
					 "{", 
					 "D", 
					 "26"
				}, {
					 "}", 
					 "D", 
					 "27"
				}, {
					 "\'", 
					 "D", 
					 "28"
				}
			};
			// Only the reference is readonly, not the array. Every caller shares this one array,
			// so writing into a cell changes the table for all of them.
			TextCodes = local1;
		}
		
		/// <summary>
		/// Returns the same instance on every call. That instance already exists at this point,
		/// because the static initializer runs before any static member of the type is used.
		/// </summary>
		internal static _CodeWord_PDF417 Get_CodeWordInstance()
		{
			return _CodeWordInstance;
		}
		
		/// <summary>
		/// Built during type initialization, which the runtime performs once per application
		/// domain.
		/// </summary>
		private static _CodeWord_PDF417 _CodeWordInstance = new _CodeWord_PDF417() ;
	}
}
