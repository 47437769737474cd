/*
 * Serves 51 fixed strings out of one packed byte array, each through its own numbered getter. The
 * static constructor unmasks the whole array in place before any getter can run. On a cache miss,
 * a getter has DecodeAt turn a fixed slice of the bytes into UTF-8 text and store it. Entries sit
 * back to back, so each offset equals the previous offset plus the previous length. After the
 * first call for an entry, later calls return the cached string without decoding again.
 */
using System.Text;

namespace TextResources
{
	/// <summary>
	/// Has only static members; all state lives in the two static arrays below, and the static
	/// constructor sets it up once.
	/// </summary>
	internal class StringTable
	{
		/// <summary>
		/// Holds the masked bytes until the static constructor rewrites them in place. From then on
		/// it holds plain UTF-8 for all 51 entries, packed end to end with no separators, so only
		/// the offset and length pairs in the getters mark where one entry ends and the next
		/// begins.
		/// </summary>
		internal static byte[] encodedBytes;
		/// <summary>
		/// One slot per getter, indexes 0 to 50; a null slot means that entry has not been decoded
		/// yet, and because every getter tests for null first, a decoded entry is not decoded
		/// again.
		/// </summary>
		internal static string[] stringCache;

		/// <summary>
		/// Decodes pLength bytes starting at pOffset, caches the text under pIndex and returns it,
		/// so a getter can fetch and fill its slot in one expression. pLength counts bytes, not
		/// characters: text holding multi-byte UTF-8 characters comes back with fewer characters
		/// than pLength. The caller must keep the slice inside the array, or GetString throws.
		/// </summary>
		private static string DecodeAt(int pIndex, int pOffset, int pLength)
		{
			string value = Encoding.UTF8.GetString(encodedBytes, pOffset, pLength);
			// This write is what lets the getter's ?? test skip decoding next time; if two threads
			// miss the same slot at once, each decodes and stores an equal string.
			stringCache[pIndex] = value;
			return value;
		}

		/// <summary>
		/// Entry 0 starts at byte 0 and takes 9 bytes, so entry 1 must start at 9.
		/// </summary>
		public static string GetString0() { return stringCache[0] ?? DecodeAt(0, 0, 9); }
		/// <summary>
		/// Worked check of the packing: 9 + 29 = 38, the offset of entry 2. Changing one length
		/// means shifting every later offset by the same amount.
		/// </summary>
		public static string GetString1() { return stringCache[1] ?? DecodeAt(1, 9, 29); }
		public static string GetString2() { return stringCache[2] ?? DecodeAt(2, 38, 7); }
		/// <summary>
		/// Entries 3 and 4 are the largest, 138 and 210 bytes; 45 + 138 = 183 and 183 + 210 = 393
		/// give the next two offsets.
		/// </summary>
		public static string GetString3() { return stringCache[3] ?? DecodeAt(3, 45, 138); }
		public static string GetString4() { return stringCache[4] ?? DecodeAt(4, 183, 210); }
		public static string GetString5() { return stringCache[5] ?? DecodeAt(5, 393, 47); }
		public static string GetString6() { return stringCache[6] ?? DecodeAt(6, 440, 49); }
		public static string GetString7() { return stringCache[7] ?? DecodeAt(7, 489, 25); }
		public static string GetString8() { return stringCache[8] ?? DecodeAt(8, 514, 3); }
		public static string GetString9() { return stringCache[9] ?? DecodeAt(9, 517, 92); }
		public static string GetString10() { return stringCache[10] ?? DecodeAt(10, 609, 12); }
		public static string GetString11() { return stringCache[11] ?? DecodeAt(11, 621, 130); }
		public static string GetString12() { return stringCache[12] ?? DecodeAt(12, 751, 39); }
		public static string GetString13() { return stringCache[13] ?? DecodeAt(13, 790, 43); }
		public static string GetString14() { return stringCache[14] ?? DecodeAt(14, 833, 30); }
		public static string GetString15() { return stringCache[15] ?? DecodeAt(15, 863, 13); }
		public static string GetString16() { return stringCache[16] ?? DecodeAt(16, 876, 120); }
		public static string GetString17() { return stringCache[17] ?? DecodeAt(17, 996, 3); }
		public static string GetString18() { return stringCache[18] ?? DecodeAt(18, 999, 18); }
		public static string GetString19() { return stringCache[19] ?? DecodeAt(19, 1017, 19); }
		public static string GetString20() { return stringCache[20] ?? DecodeAt(20, 1036, 4); }
		public static string GetString21() { return stringCache[21] ?? DecodeAt(21, 1040, 7); }
		public static string GetString22() { return stringCache[22] ?? DecodeAt(22, 1047, 9); }
		/// <summary>
		/// Entries 23 and 24 each read a single byte, which decodes to exactly one character.
		/// </summary>
		public static string GetString23() { return stringCache[23] ?? DecodeAt(23, 1056, 1); }
		public static string GetString24() { return stringCache[24] ?? DecodeAt(24, 1057, 1); }
		public static string GetString25() { return stringCache[25] ?? DecodeAt(25, 1058, 5); }
		public static string GetString26() { return stringCache[26] ?? DecodeAt(26, 1063, 6); }
		public static string GetString27() { return stringCache[27] ?? DecodeAt(27, 1069, 2); }
		public static string GetString28() { return stringCache[28] ?? DecodeAt(28, 1071, 2); }
		public static string GetString29() { return stringCache[29] ?? DecodeAt(29, 1073, 13); }
		public static string GetString30() { return stringCache[30] ?? DecodeAt(30, 1086, 14); }
		/// <summary>
		/// Entries 31 to 36 are two bytes each, so their offsets climb by 2, from 1100 to 1110.
		/// </summary>
		public static string GetString31() { return stringCache[31] ?? DecodeAt(31, 1100, 2); }
		public static string GetString32() { return stringCache[32] ?? DecodeAt(32, 1102, 2); }
		public static string GetString33() { return stringCache[33] ?? DecodeAt(33, 1104, 2); }
		public static string GetString34() { return stringCache[34] ?? DecodeAt(34, 1106, 2); }
		public static string GetString35() { return stringCache[35] ?? DecodeAt(35, 1108, 2); }
		public static string GetString36() { return stringCache[36] ?? DecodeAt(36, 1110, 2); }
		public static string GetString37() { return stringCache[37] ?? DecodeAt(37, 1112, 1); }
		public static string GetString38() { return stringCache[38] ?? DecodeAt(38, 1113, 17); }
		/// <summary>
		/// PathBuilder compares fill-rule text against this entry, 7 bytes from offset 1130, to
		/// choose even-odd filling.
		/// </summary>
		public static string GetString39() { return stringCache[39] ?? DecodeAt(39, 1130, 7); }
		public static string GetString40() { return stringCache[40] ?? DecodeAt(40, 1137, 6); }
		public static string GetString41() { return stringCache[41] ?? DecodeAt(41, 1143, 53); }
		public static string GetString42() { return stringCache[42] ?? DecodeAt(42, 1196, 31); }
		public static string GetString43() { return stringCache[43] ?? DecodeAt(43, 1227, 29); }
		public static string GetString44() { return stringCache[44] ?? DecodeAt(44, 1256, 46); }
		public static string GetString45() { return stringCache[45] ?? DecodeAt(45, 1302, 3); }
		public static string GetString46() { return stringCache[46] ?? DecodeAt(46, 1305, 36); }
		public static string GetString47() { return stringCache[47] ?? DecodeAt(47, 1341, 11); }
		public static string GetString48() { return stringCache[48] ?? DecodeAt(48, 1352, 12); }
		public static string GetString49() { return stringCache[49] ?? DecodeAt(49, 1364, 28); }
		/// <summary>
		/// Last entry: 1392 + 30 = 1422, so the array must hold at least 1422 bytes for this getter
		/// to decode without throwing.
		/// </summary>
		public static string GetString50() { return stringCache[50] ?? DecodeAt(50, 1392, 30); }

		/// <summary>
		/// Runs once, before the first use of any static member, so no getter ever sees the masked
		/// bytes or a null cache array.
		/// </summary>
		static StringTable()
		{
			// Size 51 matches GetString0 to GetString50; a new getter needs this count raised, or
			// its index falls outside the array.
			stringCache = new string[51];
			// Stored masked: each byte is kept as the plain byte XOR its own index XOR 170, and
			// the loop below reverses that.
			encodedBytes = new byte[] { 222, 217, 201, 199, 221, 201, 195, 223, 207, 247, 201, 204, 195, 213, 223, 149, 199, 155, 144, 194, 143, 194, 149, 157, 215, 223, 209, 193, 197, 210, 208, 143, 170, 240, 186, 244, 227, 252, 237, 227, 230, 241, 239, 232, 226, 244, 242, 226, 225, 171, 229, 185, 250, 237, 253, 234, 243, 241, 252, 244, 237, 166, 233, 181, 140, 130, 132, 133, 163, 128, 136, 136, 216, 152, 210, 156, 198, 132, 133, 134, 146, 158, 156, 187, 145, 138, 146, 153, 129, 201, 139, 194, 139, 143, 143, 193, 183, 235, 171, 168, 173, 167, 169, 169, 141, 165, 166, 178, 163, 179, 254, 190, 239, 166, 160, 162, 232, 162, 252, 174, 164, 180, 146, 190, 163, 185, 176, 166, 16, 80, 31, 84, 86, 84, 20, 80, 2, 113, 116, 109, 28, 92, 29, 88, 26, 90, 77, 77, 81, 114, 85, 79, 64, 92, 66, 84, 82, 13, 79, 4, 58, 118, 40, 69, 111, 118, 99, 120, 118, 71, 105, 115, 99, 100, 112, 108, 117, 117, 34, 98, 47, 46, 97, 110, 100, 116, 107, 33, 107, 55, 112, 103, 11, 28, 9, 11, 2, 10, 23, 92, 31, 67, 52, 9, 3, 71, 11, 18, 20, 18, 22, 30, 94, 41, 21, 24, 5, 83, 25, 2, 86, 63, 21, 7, 46, 60, 41, 59, 43, 14, 47, 46, 39, 47, 37, 51, 39, 51, 33, 33, 122, 58, 54, 61, 126, 30, 44, 52, 30, 54, 38, 52, 58, 119, 104, 117, 152, 147, 134, 137, 253, 217, 203, 141, 213, 202, 204, 205, 134, 195, 214, 196, 205, 155, 203, 213, 209, 200, 208, 196, 156, 147, 229, 194, 211, 151, 231, 208, 254, 199, 233, 240, 235, 253, 216, 244, 242, 230, 168, 205, 231, 254, 225, 247, 206, 226, 232, 252, 176, 204, 243, 251, 230, 228, 241, 227, 243, 187, 180, 251, 159, 135, 132, 192, 213, 207, 152, 130, 194, 135, 137, 146, 135, 133, 136, 128, 218, 147, 153, 139, 154, 136, 157, 143, 151, 211, 145, 146, 149, 146, 152, 144, 184, 170, 188, 160, 161, 161, 236, 162, 172, 227, 180, 169, 163, 231, 178, 172, 191, 172, 248, 184, 176, 187, 252, 188, 164, 188, 185, 181, 246, 163, 188, 188, 89, 11, 69, 76, 93, 92, 77, 74, 71, 80, 86, 70, 93, 23, 89, 5, 94, 73, 89, 78, 95, 93, 80, 88, 73, 2, 77, 17, 101, 82, 64, 119, 101, 126, 102, 109, 125, 47, 120, 98, 34, 120, 50, 124, 42, 124, 55, 120, 54, 96, 44, 100, 50, 100, 41, 96, 97, 101, 119, 106, 38, 106, 52, 113, 24, 10, 31, 8, 12, 3, 9, 22, 83, 30, 64, 46, 8, 37, 11, 16, 20, 31, 11, 58, 22, 30, 18, 26, 23, 83, 11, 67, 11, 91, 15, 70, 55, 103, 51, 125, 51, 99, 55, 120, 63, 10, 19, 40, 50, 34, 100, 54, 63, 47, 118, 121, 26, 58, 47, 52, 53, 61, 29, 62, 50, 50, 110, 46, 154, 214, 219, 223, 201, 220, 218, 202, 217, 147, 221, 129, 239, 201, 210, 196, 214, 210, 220, 153, 221, 208, 208, 210, 192, 147, 221, 208, 198, 199, 221, 219, 237, 165, 168, 218, 230, 224, 249, 225, 230, 163, 226, 228, 188, 167, 166, 196, 219, 201, 202, 222, 217, 221, 222, 160, 172, 210, 209, 195, 196, 208, 211, 215, 168, 199, 169, 168, 188, 189, 171, 170, 160, 161, 221, 223, 167, 166, 182, 183, 189, 188, 186, 187, 210, 209, 210, 211, 208, 223, 208, 152, 133, 215, 143, 196, 183, 173, 161, 165, 171, 166, 168, 247, 237, 236, 187, 241, 187, 180, 178, 162, 161, 235, 165, 249, 169, 182, 184, 169, 186, 128, 160, 180, 181, 154, 187, 177, 79, 17, 83, 24, 83, 15, 91, 68, 70, 87, 72, 114, 86, 66, 71, 118, 83, 65, 93, 3, 69, 13, 65, 29, 90, 86, 89, 86, 94, 67, 103, 69, 111, 104, 69, 102, 106, 106, 54, 118, 49, 126, 32, 105, 99, 110, 99, 109, 110, 72, 104, 124, 125, 76, 117, 103, 119, 41, 107, 37, 107, 55, 114, 124, 6, 7, 37, 6, 10, 10, 86, 22, 87, 30, 64, 37, 20, 6, 19, 4, 24, 23, 29, 46, 23, 27, 8, 21, 72, 8, 70, 12, 86, 51, 6, 20, 61, 42, 42, 37, 43, 7, 41, 36, 37, 43, 52, 123, 61, 112, 57, 54, 44, 60, 35, 105, 35, 127, 17, 56, 51, 32, 37, 35, 51, 51, 16, 60, 199, 206, 198, 218, 199, 192, 194, 141, 152, 131, 215, 156, 221, 150, 217, 137, 154, 211, 133, 194, 140, 194, 207, 203, 213, 200, 128, 204, 150, 228, 194, 210, 195, 230, 233, 238, 235, 217, 229, 232, 245, 163, 207, 239, 213, 238, 254, 224, 217, 243, 249, 247, 249, 250, 248, 189, 233, 162, 237, 177, 238, 183, 239, 167, 151, 152, 158, 142, 149, 223, 145, 205, 161, 140, 142, 135, 143, 128, 145, 151, 159, 185, 151, 140, 144, 155, 143, 221, 137, 194, 141, 137, 141, 197, 137, 134, 188, 172, 179, 249, 179, 239, 131, 163, 134, 177, 161, 182, 181, 177, 163, 190, 234, 166, 248, 170, 170, 190, 168, 184, 232, 168, 225, 172, 246, 147, 166, 180, 93, 11, 74, 70, 91, 65, 72, 94, 24, 88, 18, 92, 94, 92, 23, 88, 22, 27, 78, 80, 91, 72, 28, 78, 91, 73, 85, 11, 77, 3, 73, 77, 113, 62, 117, 37, 46, 107, 126, 108, 117, 98, 98, 109, 99, 39, 119, 108, 96, 126, 34, 98, 40, 98, 100, 102, 37, 110, 48, 98, 98, 118, 96, 112, 80, 16, 80, 20, 78, 6, 31, 41, 7, 5, 1, 20, 10, 19, 55, 17, 27, 15, 29, 61, 12, 30, 11, 28, 16, 31, 21, 75, 13, 78, 9, 85, 49, 122, 120, 52, 53, 127, 49, 62, 52, 36, 59, 113, 59, 103, 20, 55, 63, 40, 43, 60, 58, 127, 39, 108, 47, 32, 38, 54, 45, 103, 41, 117, 249, 206, 196, 204, 205, 219, 201, 201, 130, 216, 145, 220, 192, 206, 200, 192, 220, 210, 212, 220, 132, 144, 147, 219, 219, 223, 213, 216, 210, 141, 155, 154, 242, 242, 255, 224, 234, 251, 228, 229, 231, 234, 231, 233, 242, 245, 252, 247, 227, 252, 234, 248, 250, 246, 249, 243, 230, 198, 254, 248, 226, 228, 225, 230, 143, 153, 187, 153, 143, 140, 137, 162, 140, 182, 147, 132, 158, 214, 157, 212, 130, 201, 129, 203, 157, 135, 159, 132, 128, 148, 130, 144, 146, 158, 145, 155, 190, 159, 186, 168, 160, 188, 170, 162, 176, 174, 165, 183, 163, 169, 171, 161, 190, 171, 183, 176, 176, 171, 175, 254, 169, 227, 173, 241, 144, 190, 186, 188, 89, 67, 97, 71, 71, 91, 12, 76, 68, 87, 69, 83, 6, 116, 65, 81, 115, 86, 89, 94, 91, 123, 78, 92, 69, 82, 82, 93, 83, 23, 79, 4, 119, 43, 107, 104, 96, 108, 105, 97, 56, 120, 50, 124, 117, 113, 99, 126, 42, 102, 56, 95, 119, 113, 117, 110, 122, 90, 126, 120, 98, 55, 120, 122, 11, 15, 72, 15, 28, 0, 1, 77, 25, 82, 29, 18, 16, 0, 31, 85, 7, 91, 62, 16, 16, 22, 15, 21, 59, 29, 25, 5, 63, 25, 0, 16, 56, 37, 41, 37, 110, 52, 125, 48, 49, 53, 39, 58, 118, 58, 100, 0, 34, 56, 61, 41, 42, 54, 51, 51, 114, 35, 49, 35, 37, 62, 58, 50, 138, 200, 199, 199, 218, 202, 194, 217, 130, 216, 145, 220, 156, 135, 223, 151, 199, 129, 152, 194, 141, 194, 206, 220, 197, 224, 198, 214, 150, 214, 218, 209, 248, 228, 225, 237, 174, 253, 233, 254, 237, 246, 242, 226, 227, 167, 234, 234, 238, 187, 254, 246, 235, 241, 248, 189, 210, 225, 241, 230, 185, 245, 253, 225, 135, 138, 152, 190, 135, 139, 152, 133, 128, 138, 148, 140, 135, 151, 172, 128, 147, 156, 144, 141, 137, 150, 152, 137, 154, 211, 157, 132, 133, 131, 212, 151, 175, 235, 244, 244, 238, 173, 165, 185, 175, 162, 176, 150, 175, 163, 176, 173, 178, 190, 177, 190, 182, 171, 252, 176, 167, 160, 164, 241, 180, 178, 244, 233, 23, 11, 74, 64, 90, 66, 77, 93, 106, 70, 73, 70, 78, 83 };

			// Unmasks in place over the full array, once. Running it a second time would reapply
			// the same mask and restore the stored form, because XOR undoes itself.
			for (int i = 0; i < encodedBytes.Length; i++)
			{
				// i is an int, so past index 255 only the low 8 bits of the mask survive the byte
				// cast; for example index 300 gives 300 ^ 170 = 390, and the cast keeps 134.
				encodedBytes[i] = (byte)(encodedBytes[i] ^ i ^ 170);
			}
		}
	}
}
