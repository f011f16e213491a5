/*
 * Serves a fixed set of 354 strings stored together as one UTF-8 byte block. Each accessor decodes
 * its own byte slice on first use and keeps the result for later calls. Every TextN method reads
 * slot N of Cache. Only when that slot is null does it pass N, a hard-coded offset and a byte
 * length to DecodeAndCache, which decodes the slice, stores it in slot N and returns it. The
 * slices sit end to end: each offset equals the previous offset plus the previous length, so
 * together they cover bytes 0 through 7900. EncodedData and Cache are shared static state. Both
 * must be assigned before the first accessor runs, and Cache must hold at least 354 entries.
 */
namespace App.Strings
{
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
	internal partial class StringTable
	{
		/// <summary>
		/// Byte block that every slice is cut from. It must be at least 7901 bytes long, because
		/// the last slice (Text353, offset 7894, length 7) ends there. Any slice running past the
		/// end makes GetString throw ArgumentOutOfRangeException. Lengths count bytes, not
		/// characters, so a slice that holds multi-byte sequences decodes to fewer characters than
		/// its length.
		/// </summary>
		internal static byte[] EncodedData;

		/// <summary>
		/// Per-index store of decoded strings, where a null entry means the slot has not been
		/// decoded yet. It needs at least 354 slots, for indices 0 to 353, or the accessor's first
		/// read throws IndexOutOfRangeException. The accessors only test for null. A string written
		/// into a slot by other code is therefore returned without EncodedData being read, and
		/// setting a slot back to null makes the next call decode again.
		/// </summary>
		internal static string[] Cache;

		/// <summary>
		/// Decodes length bytes starting at offset with Encoding.UTF8, stores the result in
		/// Cache[index] and returns that same instance. The first call and every later cached call
		/// therefore hand back one shared string. Each caller passes its own slot number as index;
		/// a mismatched index would fill another slot and leave the caller's slot null, so it would
		/// decode on every call. Encoding.UTF8 replaces invalid byte sequences with U+FFFD rather
		/// than throwing.
		/// </summary>
		private static string DecodeAndCache(int index, int offset, int length)
		{
			string text = global::System.Text.Encoding.UTF8.GetString(StringTable.EncodedData, offset, length);
			// Storing before returning is what lets later calls skip decoding; without this line
			// every call would decode afresh. There is no lock here. Two threads reaching an empty
			// slot together may both decode and both store; the strings are equal and the later
			// store replaces the earlier one.
			StringTable.Cache[index] = text;
			return text;
		}

		/// <summary>
		/// Decodes bytes 0 to 14 (offset 0, length 15) into slot 0. The end-to-end layout of the
		/// block starts from this slice.
		/// </summary>
		public static string Text0()
		{
			// The ?? operator short-circuits, so DecodeAndCache runs only while Cache[0] is still
			// null.
			return StringTable.Cache[0] ?? StringTable.DecodeAndCache(0, 0, 15);
		}

		/// <summary>
		/// A length of 0 decodes to an empty string. That result is non-null, so it is cached like
		/// any other. Offset 15 is also Text2's start, because a zero-length slice consumes no
		/// bytes.
		/// </summary>
		public static string Text1()
		{
			return StringTable.Cache[1] ?? StringTable.DecodeAndCache(1, 15, 0);
		}

		/// <summary>
		/// Decodes bytes 15 to 22. Offset 15 plus length 8 gives 23, which is exactly Text3's
		/// offset; each offset is the running sum of all earlier lengths.
		/// </summary>
		public static string Text2()
		{
			return StringTable.Cache[2] ?? StringTable.DecodeAndCache(2, 15, 8);
		}

		/// <summary>
		/// Decodes bytes 23 to 27 (length 5) into slot 3. The first call costs one UTF-8 decode;
		/// later calls cost only an array read and a null test.
		/// </summary>
		public static string Text3()
		{
			return StringTable.Cache[3] ?? StringTable.DecodeAndCache(3, 23, 5);
		}

		/// <summary>
		/// Decodes bytes 28 to 31 into slot 4; the next slice starts at 28 + 4 = 32.
		/// </summary>
		public static string Text4()
		{
			return StringTable.Cache[4] ?? StringTable.DecodeAndCache(4, 28, 4);
		}

		/// <summary>
		/// First of seven 2-byte slices, Text5 to Text11, whose offsets step by 2 from 32 to 44.
		/// </summary>
		public static string Text5()
		{
			return StringTable.Cache[5] ?? StringTable.DecodeAndCache(5, 32, 2);
		}

		public static string Text6()
		{
			return StringTable.Cache[6] ?? StringTable.DecodeAndCache(6, 34, 2);
		}

		/// <summary>
		/// Decodes bytes 36 and 37. Offsets are literals, so inserting, removing or resizing any
		/// slice means rewriting the offset of every later accessor; nothing computes them at run
		/// time.
		/// </summary>
		public static string Text7()
		{
			return StringTable.Cache[7] ?? StringTable.DecodeAndCache(7, 36, 2);
		}

		public static string Text8()
		{
			return StringTable.Cache[8] ?? StringTable.DecodeAndCache(8, 38, 2);
		}

		public static string Text9()
		{
			return StringTable.Cache[9] ?? StringTable.DecodeAndCache(9, 40, 2);
		}

		public static string Text10()
		{
			return StringTable.Cache[10] ?? StringTable.DecodeAndCache(10, 42, 2);
		}

		/// <summary>
		/// Last of the 2-byte run, covering bytes 44 and 45, so Text12 begins at 46.
		/// </summary>
		public static string Text11()
		{
			return StringTable.Cache[11] ?? StringTable.DecodeAndCache(11, 44, 2);
		}

		/// <summary>
		/// Decodes bytes 46 to 49 (4 bytes) into slot 12.
		/// </summary>
		public static string Text12()
		{
			return StringTable.Cache[12] ?? StringTable.DecodeAndCache(12, 46, 4);
		}

		/// <summary>
		/// Decodes 37 bytes from 50 through 86.
		/// </summary>
		public static string Text13()
		{
			return StringTable.Cache[13] ?? StringTable.DecodeAndCache(13, 50, 37);
		}

		/// <summary>
		/// Decodes 50 bytes, 87 through 136.
		/// </summary>
		public static string Text14()
		{
			return StringTable.Cache[14] ?? StringTable.DecodeAndCache(14, 87, 50);
		}

		/// <summary>
		/// Decodes 114 bytes, 137 through 250, the longest slice up to this point. The result then
		/// stays in slot 15 for as long as that Cache array is in use.
		/// </summary>
		public static string Text15()
		{
			return StringTable.Cache[15] ?? StringTable.DecodeAndCache(15, 137, 114);
		}

		/// <summary>
		/// Decodes bytes 251 to 289 (39 bytes).
		/// </summary>
		public static string Text16()
		{
			return StringTable.Cache[16] ?? StringTable.DecodeAndCache(16, 251, 39);
		}

		/// <summary>
		/// Decodes bytes 290 to 297 (8 bytes).
		/// </summary>
		public static string Text17()
		{
			return StringTable.Cache[17] ?? StringTable.DecodeAndCache(17, 290, 8);
		}

		public static string Text18()
		{
			return StringTable.Cache[18] ?? StringTable.DecodeAndCache(18, 298, 10);
		}

		public static string Text19()
		{
			return StringTable.Cache[19] ?? StringTable.DecodeAndCache(19, 308, 10);
		}

		/// <summary>
		/// Decodes bytes 318 to 321 (4 bytes).
		/// </summary>
		public static string Text20()
		{
			return StringTable.Cache[20] ?? StringTable.DecodeAndCache(20, 318, 4);
		}

		/// <summary>
		/// Text21 and Text22 both span 16 bytes, at 322 to 337 and 338 to 353. Equal lengths still
		/// mean separate byte ranges and separate slots.
		/// </summary>
		public static string Text21()
		{
			return StringTable.Cache[21] ?? StringTable.DecodeAndCache(21, 322, 16);
		}

		public static string Text22()
		{
			return StringTable.Cache[22] ?? StringTable.DecodeAndCache(22, 338, 16);
		}

		public static string Text23()
		{
			return StringTable.Cache[23] ?? StringTable.DecodeAndCache(23, 354, 12);
		}

		/// <summary>
		/// Decodes 32 bytes, 366 through 397.
		/// </summary>
		public static string Text24()
		{
			return StringTable.Cache[24] ?? StringTable.DecodeAndCache(24, 366, 32);
		}

		public static string Text25()
		{
			return StringTable.Cache[25] ?? StringTable.DecodeAndCache(25, 398, 15);
		}

		public static string Text26()
		{
			return StringTable.Cache[26] ?? StringTable.DecodeAndCache(26, 413, 40);
		}

		/// <summary>
		/// Decodes 81 bytes, 453 through 533.
		/// </summary>
		public static string Text27()
		{
			return StringTable.Cache[27] ?? StringTable.DecodeAndCache(27, 453, 81);
		}

		/// <summary>
		/// Decodes 70 bytes, 534 through 603.
		/// </summary>
		public static string Text28()
		{
			return StringTable.Cache[28] ?? StringTable.DecodeAndCache(28, 534, 70);
		}

		public static string Text29()
		{
			return StringTable.Cache[29] ?? StringTable.DecodeAndCache(29, 604, 38);
		}

		public static string Text30()
		{
			return StringTable.Cache[30] ?? StringTable.DecodeAndCache(30, 642, 39);
		}

		public static string Text31()
		{
			return StringTable.Cache[31] ?? StringTable.DecodeAndCache(31, 681, 37);
		}

		/// <summary>
		/// Text32 and Text33 are adjacent 12-byte slices, 718 to 729 and 730 to 741.
		/// </summary>
		public static string Text32()
		{
			return StringTable.Cache[32] ?? StringTable.DecodeAndCache(32, 718, 12);
		}

		public static string Text33()
		{
			return StringTable.Cache[33] ?? StringTable.DecodeAndCache(33, 730, 12);
		}

		/// <summary>
		/// Text34 and Text35 are adjacent 26-byte slices, 742 to 767 and 768 to 793.
		/// </summary>
		public static string Text34()
		{
			return StringTable.Cache[34] ?? StringTable.DecodeAndCache(34, 742, 26);
		}

		public static string Text35()
		{
			return StringTable.Cache[35] ?? StringTable.DecodeAndCache(35, 768, 26);
		}

		public static string Text36()
		{
			return StringTable.Cache[36] ?? StringTable.DecodeAndCache(36, 794, 22);
		}

		public static string Text37()
		{
			return StringTable.Cache[37] ?? StringTable.DecodeAndCache(37, 816, 23);
		}

		public static string Text38()
		{
			return StringTable.Cache[38] ?? StringTable.DecodeAndCache(38, 839, 22);
		}

		/// <summary>
		/// Decodes 62 bytes, 861 through 922.
		/// </summary>
		public static string Text39()
		{
			return StringTable.Cache[39] ?? StringTable.DecodeAndCache(39, 861, 62);
		}

		public static string Text40()
		{
			return StringTable.Cache[40] ?? StringTable.DecodeAndCache(40, 923, 15);
		}

		/// <summary>
		/// Decodes 7 bytes, 938 through 944.
		/// </summary>
		public static string Text41()
		{
			return StringTable.Cache[41] ?? StringTable.DecodeAndCache(41, 938, 7);
		}

		public static string Text42()
		{
			return StringTable.Cache[42] ?? StringTable.DecodeAndCache(42, 945, 13);
		}

		public static string Text43()
		{
			return StringTable.Cache[43] ?? StringTable.DecodeAndCache(43, 958, 13);
		}

		public static string Text44()
		{
			return StringTable.Cache[44] ?? StringTable.DecodeAndCache(44, 971, 14);
		}

		/// <summary>
		/// Decodes 50 bytes, 985 through 1034.
		/// </summary>
		public static string Text45()
		{
			return StringTable.Cache[45] ?? StringTable.DecodeAndCache(45, 985, 50);
		}

		public static string Text46()
		{
			return StringTable.Cache[46] ?? StringTable.DecodeAndCache(46, 1035, 13);
		}

		/// <summary>
		/// Decodes 3 bytes, 1048 through 1050.
		/// </summary>
		public static string Text47()
		{
			return StringTable.Cache[47] ?? StringTable.DecodeAndCache(47, 1048, 3);
		}

		public static string Text48()
		{
			return StringTable.Cache[48] ?? StringTable.DecodeAndCache(48, 1051, 8);
		}

		public static string Text49()
		{
			return StringTable.Cache[49] ?? StringTable.DecodeAndCache(49, 1059, 3);
		}

		/// <summary>
		/// Decodes 2 bytes, 1062 and 1063.
		/// </summary>
		public static string Text50()
		{
			return StringTable.Cache[50] ?? StringTable.DecodeAndCache(50, 1062, 2);
		}

		public static string Text51()
		{
			return StringTable.Cache[51] ?? StringTable.DecodeAndCache(51, 1064, 3);
		}

		public static string Text52()
		{
			return StringTable.Cache[52] ?? StringTable.DecodeAndCache(52, 1067, 5);
		}

		public static string Text53()
		{
			return StringTable.Cache[53] ?? StringTable.DecodeAndCache(53, 1072, 24);
		}

		public static string Text54()
		{
			return StringTable.Cache[54] ?? StringTable.DecodeAndCache(54, 1096, 25);
		}

		/// <summary>
		/// Decodes 34 bytes, 1121 through 1154. Text57 and Text59 have the same length at offsets
		/// 1181 and 1248.
		/// </summary>
		public static string Text55()
		{
			return StringTable.Cache[55] ?? StringTable.DecodeAndCache(55, 1121, 34);
		}

		public static string Text56()
		{
			return StringTable.Cache[56] ?? StringTable.DecodeAndCache(56, 1155, 26);
		}

		public static string Text57()
		{
			return StringTable.Cache[57] ?? StringTable.DecodeAndCache(57, 1181, 34);
		}

		public static string Text58()
		{
			return StringTable.Cache[58] ?? StringTable.DecodeAndCache(58, 1215, 33);
		}

		public static string Text59()
		{
			return StringTable.Cache[59] ?? StringTable.DecodeAndCache(59, 1248, 34);
		}

		/// <summary>
		/// Decodes 14 bytes, 1282 through 1295.
		/// </summary>
		public static string Text60()
		{
			return StringTable.Cache[60] ?? StringTable.DecodeAndCache(60, 1282, 14);
		}

		public static string Text61()
		{
			return StringTable.Cache[61] ?? StringTable.DecodeAndCache(61, 1296, 11);
		}

		public static string Text62()
		{
			return StringTable.Cache[62] ?? StringTable.DecodeAndCache(62, 1307, 8);
		}

		public static string Text63()
		{
			return StringTable.Cache[63] ?? StringTable.DecodeAndCache(63, 1315, 3);
		}

		public static string Text64()
		{
			return StringTable.Cache[64] ?? StringTable.DecodeAndCache(64, 1318, 8);
		}

		public static string Text65()
		{
			return StringTable.Cache[65] ?? StringTable.DecodeAndCache(65, 1326, 7);
		}

		/// <summary>
		/// Decodes 9 bytes, 1333 through 1341, just before a run of much longer slices.
		/// </summary>
		public static string Text66()
		{
			return StringTable.Cache[66] ?? StringTable.DecodeAndCache(66, 1333, 9);
		}

		/// <summary>
		/// Starts a run of six long slices, Text67 to Text72, each 126 to 144 bytes, covering 1342
		/// through 2142. Text67 itself takes 141 bytes, 1342 to 1482.
		/// </summary>
		public static string Text67()
		{
			return StringTable.Cache[67] ?? StringTable.DecodeAndCache(67, 1342, 141);
		}

		/// <summary>
		/// Decodes 144 bytes, 1483 through 1626, the longest slice in that run.
		/// </summary>
		public static string Text68()
		{
			return StringTable.Cache[68] ?? StringTable.DecodeAndCache(68, 1483, 144);
		}

		public static string Text69()
		{
			return StringTable.Cache[69] ?? StringTable.DecodeAndCache(69, 1627, 126);
		}

		public static string Text70()
		{
			return StringTable.Cache[70] ?? StringTable.DecodeAndCache(70, 1753, 129);
		}

		public static string Text71()
		{
			return StringTable.Cache[71] ?? StringTable.DecodeAndCache(71, 1882, 130);
		}

		public static string Text72()
		{
			return StringTable.Cache[72] ?? StringTable.DecodeAndCache(72, 2012, 131);
		}

		/// <summary>
		/// Decodes 54 bytes, 2143 through 2196, right after the long run ends at 2142.
		/// </summary>
		public static string Text73()
		{
			return StringTable.Cache[73] ?? StringTable.DecodeAndCache(73, 2143, 54);
		}

		public static string Text74()
		{
			return StringTable.Cache[74] ?? StringTable.DecodeAndCache(74, 2197, 121);
		}

		/// <summary>
		/// Decodes 159 bytes, 2318 through 2476, the longest slice in the whole table.
		/// </summary>
		public static string Text75()
		{
			return StringTable.Cache[75] ?? StringTable.DecodeAndCache(75, 2318, 159);
		}

		/// <summary>
		/// Decodes 150 bytes, 2477 through 2626.
		/// </summary>
		public static string Text76()
		{
			return StringTable.Cache[76] ?? StringTable.DecodeAndCache(76, 2477, 150);
		}

		public static string Text77()
		{
			return StringTable.Cache[77] ?? StringTable.DecodeAndCache(77, 2627, 44);
		}

		public static string Text78()
		{
			return StringTable.Cache[78] ?? StringTable.DecodeAndCache(78, 2671, 14);
		}

		public static string Text79()
		{
			return StringTable.Cache[79] ?? StringTable.DecodeAndCache(79, 2685, 17);
		}

		public static string Text80()
		{
			return StringTable.Cache[80] ?? StringTable.DecodeAndCache(80, 2702, 7);
		}

		public static string Text81()
		{
			return StringTable.Cache[81] ?? StringTable.DecodeAndCache(81, 2709, 13);
		}

		/// <summary>
		/// Decodes 3 bytes, 2722 through 2724.
		/// </summary>
		public static string Text82()
		{
			return StringTable.Cache[82] ?? StringTable.DecodeAndCache(82, 2722, 3);
		}

		public static string Text83()
		{
			return StringTable.Cache[83] ?? StringTable.DecodeAndCache(83, 2725, 17);
		}

		/// <summary>
		/// Decodes 45 bytes, 2742 through 2786.
		/// </summary>
		public static string Text84()
		{
			return StringTable.Cache[84] ?? StringTable.DecodeAndCache(84, 2742, 45);
		}

		public static string Text85()
		{
			return StringTable.Cache[85] ?? StringTable.DecodeAndCache(85, 2787, 3);
		}

		public static string Text86()
		{
			return StringTable.Cache[86] ?? StringTable.DecodeAndCache(86, 2790, 17);
		}

		public static string Text87()
		{
			return StringTable.Cache[87] ?? StringTable.DecodeAndCache(87, 2807, 48);
		}

		public static string Text88()
		{
			return StringTable.Cache[88] ?? StringTable.DecodeAndCache(88, 2855, 12);
		}

		/// <summary>
		/// Decodes 134 bytes, 2867 through 3000.
		/// </summary>
		public static string Text89()
		{
			return StringTable.Cache[89] ?? StringTable.DecodeAndCache(89, 2867, 134);
		}

		public static string Text90()
		{
			return StringTable.Cache[90] ?? StringTable.DecodeAndCache(90, 3001, 14);
		}

		public static string Text91()
		{
			return StringTable.Cache[91] ?? StringTable.DecodeAndCache(91, 3015, 12);
		}

		public static string Text92()
		{
			return StringTable.Cache[92] ?? StringTable.DecodeAndCache(92, 3027, 13);
		}

		public static string Text93()
		{
			return StringTable.Cache[93] ?? StringTable.DecodeAndCache(93, 3040, 13);
		}

		public static string Text94()
		{
			return StringTable.Cache[94] ?? StringTable.DecodeAndCache(94, 3053, 16);
		}

		public static string Text95()
		{
			return StringTable.Cache[95] ?? StringTable.DecodeAndCache(95, 3069, 12);
		}

		public static string Text96()
		{
			return StringTable.Cache[96] ?? StringTable.DecodeAndCache(96, 3081, 20);
		}

		public static string Text97()
		{
			return StringTable.Cache[97] ?? StringTable.DecodeAndCache(97, 3101, 16);
		}

		/// <summary>
		/// Decodes the single byte 3117. One byte always yields exactly one character: the byte's
		/// own character when it is below 0x80, otherwise U+FFFD.
		/// </summary>
		public static string Text98()
		{
			return StringTable.Cache[98] ?? StringTable.DecodeAndCache(98, 3117, 1);
		}

		public static string Text99()
		{
			return StringTable.Cache[99] ?? StringTable.DecodeAndCache(99, 3118, 15);
		}

		/// <summary>
		/// Decodes 8 bytes, 3133 through 3140.
		/// </summary>
		public static string Text100()
		{
			return StringTable.Cache[100] ?? StringTable.DecodeAndCache(100, 3133, 8);
		}

		public static string Text101()
		{
			return StringTable.Cache[101] ?? StringTable.DecodeAndCache(101, 3141, 15);
		}

		public static string Text102()
		{
			return StringTable.Cache[102] ?? StringTable.DecodeAndCache(102, 3156, 19);
		}

		public static string Text103()
		{
			return StringTable.Cache[103] ?? StringTable.DecodeAndCache(103, 3175, 10);
		}

		public static string Text104()
		{
			return StringTable.Cache[104] ?? StringTable.DecodeAndCache(104, 3185, 14);
		}

		public static string Text105()
		{
			return StringTable.Cache[105] ?? StringTable.DecodeAndCache(105, 3199, 19);
		}

		public static string Text106()
		{
			return StringTable.Cache[106] ?? StringTable.DecodeAndCache(106, 3218, 12);
		}

		public static string Text107()
		{
			return StringTable.Cache[107] ?? StringTable.DecodeAndCache(107, 3230, 14);
		}

		/// <summary>
		/// Decodes 6 bytes, 3244 through 3249.
		/// </summary>
		public static string Text108()
		{
			return StringTable.Cache[108] ?? StringTable.DecodeAndCache(108, 3244, 6);
		}

		public static string Text109()
		{
			return StringTable.Cache[109] ?? StringTable.DecodeAndCache(109, 3250, 13);
		}

		public static string Text110()
		{
			return StringTable.Cache[110] ?? StringTable.DecodeAndCache(110, 3263, 5);
		}

		public static string Text111()
		{
			return StringTable.Cache[111] ?? StringTable.DecodeAndCache(111, 3268, 6);
		}

		public static string Text112()
		{
			return StringTable.Cache[112] ?? StringTable.DecodeAndCache(112, 3274, 17);
		}

		public static string Text113()
		{
			return StringTable.Cache[113] ?? StringTable.DecodeAndCache(113, 3291, 12);
		}

		public static string Text114()
		{
			return StringTable.Cache[114] ?? StringTable.DecodeAndCache(114, 3303, 5);
		}

		/// <summary>
		/// Decodes 2 bytes, 3308 and 3309, directly before the single-byte slice of Text116.
		/// </summary>
		public static string Text115()
		{
			return StringTable.Cache[115] ?? StringTable.DecodeAndCache(115, 3308, 2);
		}

		/// <summary>
		/// Decodes one byte at 3310; Text117 starts at 3311.
		/// </summary>
		public static string Text116()
		{
			return StringTable.Cache[116] ?? StringTable.DecodeAndCache(116, 3310, 1);
		}

		public static string Text117()
		{
			return StringTable.Cache[117] ?? StringTable.DecodeAndCache(117, 3311, 4);
		}

		public static string Text118()
		{
			return StringTable.Cache[118] ?? StringTable.DecodeAndCache(118, 3315, 4);
		}

		/// <summary>
		/// Decodes 46 bytes, 3319 through 3364.
		/// </summary>
		public static string Text119()
		{
			return StringTable.Cache[119] ?? StringTable.DecodeAndCache(119, 3319, 46);
		}

		public static string Text120()
		{
			return StringTable.Cache[120] ?? StringTable.DecodeAndCache(120, 3365, 4);
		}

		public static string Text121()
		{
			return StringTable.Cache[121] ?? StringTable.DecodeAndCache(121, 3369, 12);
		}

		public static string Text122()
		{
			return StringTable.Cache[122] ?? StringTable.DecodeAndCache(122, 3381, 14);
		}

		public static string Text123()
		{
			return StringTable.Cache[123] ?? StringTable.DecodeAndCache(123, 3395, 12);
		}

		public static string Text124()
		{
			return StringTable.Cache[124] ?? StringTable.DecodeAndCache(124, 3407, 14);
		}

		public static string Text125()
		{
			return StringTable.Cache[125] ?? StringTable.DecodeAndCache(125, 3421, 15);
		}

		/// <summary>
		/// Decodes 16 bytes, 3436 through 3451.
		/// </summary>
		public static string Text126()
		{
			return StringTable.Cache[126] ?? StringTable.DecodeAndCache(126, 3436, 16);
		}

		public static string Text127()
		{
			return StringTable.Cache[127] ?? StringTable.DecodeAndCache(127, 3452, 9);
		}

		public static string Text128()
		{
			return StringTable.Cache[128] ?? StringTable.DecodeAndCache(128, 3461, 9);
		}

		public static string Text129()
		{
			return StringTable.Cache[129] ?? StringTable.DecodeAndCache(129, 3470, 19);
		}

		public static string Text130()
		{
			return StringTable.Cache[130] ?? StringTable.DecodeAndCache(130, 3489, 21);
		}

		public static string Text131()
		{
			return StringTable.Cache[131] ?? StringTable.DecodeAndCache(131, 3510, 15);
		}

		public static string Text132()
		{
			return StringTable.Cache[132] ?? StringTable.DecodeAndCache(132, 3525, 23);
		}

		public static string Text133()
		{
			return StringTable.Cache[133] ?? StringTable.DecodeAndCache(133, 3548, 8);
		}

		public static string Text134()
		{
			return StringTable.Cache[134] ?? StringTable.DecodeAndCache(134, 3556, 12);
		}

		public static string Text135()
		{
			return StringTable.Cache[135] ?? StringTable.DecodeAndCache(135, 3568, 14);
		}

		/// <summary>
		/// First of eleven consecutive 17-byte slices, Text136 to Text146. Their offsets are 3582 +
		/// 17k for k = 0 to 10, and the run ends at byte 3768.
		/// </summary>
		public static string Text136()
		{
			return StringTable.Cache[136] ?? StringTable.DecodeAndCache(136, 3582, 17);
		}

		public static string Text137()
		{
			return StringTable.Cache[137] ?? StringTable.DecodeAndCache(137, 3599, 17);
		}

		public static string Text138()
		{
			return StringTable.Cache[138] ?? StringTable.DecodeAndCache(138, 3616, 17);
		}

		public static string Text139()
		{
			return StringTable.Cache[139] ?? StringTable.DecodeAndCache(139, 3633, 17);
		}

		public static string Text140()
		{
			return StringTable.Cache[140] ?? StringTable.DecodeAndCache(140, 3650, 17);
		}

		/// <summary>
		/// Sixth slice of the 17-byte run: 3582 + 5 × 17 = 3667, covering 3667 through 3683.
		/// </summary>
		public static string Text141()
		{
			return StringTable.Cache[141] ?? StringTable.DecodeAndCache(141, 3667, 17);
		}

		public static string Text142()
		{
			return StringTable.Cache[142] ?? StringTable.DecodeAndCache(142, 3684, 17);
		}

		public static string Text143()
		{
			return StringTable.Cache[143] ?? StringTable.DecodeAndCache(143, 3701, 17);
		}

		public static string Text144()
		{
			return StringTable.Cache[144] ?? StringTable.DecodeAndCache(144, 3718, 17);
		}

		public static string Text145()
		{
			return StringTable.Cache[145] ?? StringTable.DecodeAndCache(145, 3735, 17);
		}

		/// <summary>
		/// Last of the 17-byte run: 3582 + 10 × 17 = 3752, covering 3752 through 3768.
		/// </summary>
		public static string Text146()
		{
			return StringTable.Cache[146] ?? StringTable.DecodeAndCache(146, 3752, 17);
		}

		/// <summary>
		/// Decodes 61 bytes, 3769 through 3829.
		/// </summary>
		public static string Text147()
		{
			return StringTable.Cache[147] ?? StringTable.DecodeAndCache(147, 3769, 61);
		}

		/// <summary>
		/// Decodes 57 bytes, 3830 through 3886.
		/// </summary>
		public static string Text148()
		{
			return StringTable.Cache[148] ?? StringTable.DecodeAndCache(148, 3830, 57);
		}

		public static string Text149()
		{
			return StringTable.Cache[149] ?? StringTable.DecodeAndCache(149, 3887, 5);
		}

		public static string Text150()
		{
			return StringTable.Cache[150] ?? StringTable.DecodeAndCache(150, 3892, 11);
		}

		public static string Text151()
		{
			return StringTable.Cache[151] ?? StringTable.DecodeAndCache(151, 3903, 10);
		}

		public static string Text152()
		{
			return StringTable.Cache[152] ?? StringTable.DecodeAndCache(152, 3913, 5);
		}

		public static string Text153()
		{
			return StringTable.Cache[153] ?? StringTable.DecodeAndCache(153, 3918, 7);
		}

		public static string Text154()
		{
			return StringTable.Cache[154] ?? StringTable.DecodeAndCache(154, 3925, 20);
		}

		public static string Text155()
		{
			return StringTable.Cache[155] ?? StringTable.DecodeAndCache(155, 3945, 21);
		}

		public static string Text156()
		{
			return StringTable.Cache[156] ?? StringTable.DecodeAndCache(156, 3966, 21);
		}

		public static string Text157()
		{
			return StringTable.Cache[157] ?? StringTable.DecodeAndCache(157, 3987, 27);
		}

		public static string Text158()
		{
			return StringTable.Cache[158] ?? StringTable.DecodeAndCache(158, 4014, 25);
		}

		public static string Text159()
		{
			return StringTable.Cache[159] ?? StringTable.DecodeAndCache(159, 4039, 19);
		}

		/// <summary>
		/// Decodes 30 bytes, 4058 through 4087.
		/// </summary>
		public static string Text160()
		{
			return StringTable.Cache[160] ?? StringTable.DecodeAndCache(160, 4058, 30);
		}

		public static string Text161()
		{
			return StringTable.Cache[161] ?? StringTable.DecodeAndCache(161, 4088, 23);
		}

		public static string Text162()
		{
			return StringTable.Cache[162] ?? StringTable.DecodeAndCache(162, 4111, 24);
		}

		public static string Text163()
		{
			return StringTable.Cache[163] ?? StringTable.DecodeAndCache(163, 4135, 25);
		}

		public static string Text164()
		{
			return StringTable.Cache[164] ?? StringTable.DecodeAndCache(164, 4160, 31);
		}

		public static string Text165()
		{
			return StringTable.Cache[165] ?? StringTable.DecodeAndCache(165, 4191, 28);
		}

		public static string Text166()
		{
			return StringTable.Cache[166] ?? StringTable.DecodeAndCache(166, 4219, 27);
		}

		public static string Text167()
		{
			return StringTable.Cache[167] ?? StringTable.DecodeAndCache(167, 4246, 27);
		}

		public static string Text168()
		{
			return StringTable.Cache[168] ?? StringTable.DecodeAndCache(168, 4273, 24);
		}

		public static string Text169()
		{
			return StringTable.Cache[169] ?? StringTable.DecodeAndCache(169, 4297, 23);
		}

		/// <summary>
		/// Decodes 39 bytes, 4320 through 4358.
		/// </summary>
		public static string Text170()
		{
			return StringTable.Cache[170] ?? StringTable.DecodeAndCache(170, 4320, 39);
		}

		public static string Text171()
		{
			return StringTable.Cache[171] ?? StringTable.DecodeAndCache(171, 4359, 25);
		}

		public static string Text172()
		{
			return StringTable.Cache[172] ?? StringTable.DecodeAndCache(172, 4384, 29);
		}

		public static string Text173()
		{
			return StringTable.Cache[173] ?? StringTable.DecodeAndCache(173, 4413, 24);
		}

		public static string Text174()
		{
			return StringTable.Cache[174] ?? StringTable.DecodeAndCache(174, 4437, 21);
		}

		/// <summary>
		/// Decodes 3 bytes, 4458 through 4460, between two longer slices.
		/// </summary>
		public static string Text175()
		{
			return StringTable.Cache[175] ?? StringTable.DecodeAndCache(175, 4458, 3);
		}

		/// <summary>
		/// Decodes 60 bytes, 4461 through 4520.
		/// </summary>
		public static string Text176()
		{
			return StringTable.Cache[176] ?? StringTable.DecodeAndCache(176, 4461, 60);
		}

		public static string Text177()
		{
			return StringTable.Cache[177] ?? StringTable.DecodeAndCache(177, 4521, 36);
		}

		public static string Text178()
		{
			return StringTable.Cache[178] ?? StringTable.DecodeAndCache(178, 4557, 9);
		}

		/// <summary>
		/// Decodes 128 bytes, 4566 through 4693. Text180 has the same length and follows at 4694
		/// through 4821.
		/// </summary>
		public static string Text179()
		{
			return StringTable.Cache[179] ?? StringTable.DecodeAndCache(179, 4566, 128);
		}

		public static string Text180()
		{
			return StringTable.Cache[180] ?? StringTable.DecodeAndCache(180, 4694, 128);
		}

		/// <summary>
		/// Decodes 62 bytes, 4822 through 4883.
		/// </summary>
		public static string Text181()
		{
			return StringTable.Cache[181] ?? StringTable.DecodeAndCache(181, 4822, 62);
		}

		public static string Text182()
		{
			return StringTable.Cache[182] ?? StringTable.DecodeAndCache(182, 4884, 13);
		}

		public static string Text183()
		{
			return StringTable.Cache[183] ?? StringTable.DecodeAndCache(183, 4897, 9);
		}

		public static string Text184()
		{
			return StringTable.Cache[184] ?? StringTable.DecodeAndCache(184, 4906, 8);
		}

		public static string Text185()
		{
			return StringTable.Cache[185] ?? StringTable.DecodeAndCache(185, 4914, 3);
		}

		/// <summary>
		/// Decodes 2 bytes, 4917 and 4918.
		/// </summary>
		public static string Text186()
		{
			return StringTable.Cache[186] ?? StringTable.DecodeAndCache(186, 4917, 2);
		}

		public static string Text187()
		{
			return StringTable.Cache[187] ?? StringTable.DecodeAndCache(187, 4919, 5);
		}

		public static string Text188()
		{
			return StringTable.Cache[188] ?? StringTable.DecodeAndCache(188, 4924, 6);
		}

		public static string Text189()
		{
			return StringTable.Cache[189] ?? StringTable.DecodeAndCache(189, 4930, 15);
		}

		public static string Text190()
		{
			return StringTable.Cache[190] ?? StringTable.DecodeAndCache(190, 4945, 3);
		}

		public static string Text191()
		{
			return StringTable.Cache[191] ?? StringTable.DecodeAndCache(191, 4948, 9);
		}

		public static string Text192()
		{
			return StringTable.Cache[192] ?? StringTable.DecodeAndCache(192, 4957, 10);
		}

		/// <summary>
		/// Text193 and Text194 are adjacent 4-byte slices, 4967 to 4970 and 4971 to 4974.
		/// </summary>
		public static string Text193()
		{
			return StringTable.Cache[193] ?? StringTable.DecodeAndCache(193, 4967, 4);
		}

		public static string Text194()
		{
			return StringTable.Cache[194] ?? StringTable.DecodeAndCache(194, 4971, 4);
		}

		public static string Text195()
		{
			return StringTable.Cache[195] ?? StringTable.DecodeAndCache(195, 4975, 9);
		}

		public static string Text196()
		{
			return StringTable.Cache[196] ?? StringTable.DecodeAndCache(196, 4984, 10);
		}

		public static string Text197()
		{
			return StringTable.Cache[197] ?? StringTable.DecodeAndCache(197, 4994, 4);
		}

		public static string Text198()
		{
			return StringTable.Cache[198] ?? StringTable.DecodeAndCache(198, 4998, 3);
		}

		public static string Text199()
		{
			return StringTable.Cache[199] ?? StringTable.DecodeAndCache(199, 5001, 9);
		}

		/// <summary>
		/// Decodes 27 bytes, 5010 through 5036.
		/// </summary>
		public static string Text200()
		{
			return StringTable.Cache[200] ?? StringTable.DecodeAndCache(200, 5010, 27);
		}

		public static string Text201()
		{
			return StringTable.Cache[201] ?? StringTable.DecodeAndCache(201, 5037, 11);
		}

		public static string Text202()
		{
			return StringTable.Cache[202] ?? StringTable.DecodeAndCache(202, 5048, 30);
		}

		public static string Text203()
		{
			return StringTable.Cache[203] ?? StringTable.DecodeAndCache(203, 5078, 9);
		}

		public static string Text204()
		{
			return StringTable.Cache[204] ?? StringTable.DecodeAndCache(204, 5087, 9);
		}

		/// <summary>
		/// Decodes 45 bytes, 5096 through 5140.
		/// </summary>
		public static string Text205()
		{
			return StringTable.Cache[205] ?? StringTable.DecodeAndCache(205, 5096, 45);
		}

		public static string Text206()
		{
			return StringTable.Cache[206] ?? StringTable.DecodeAndCache(206, 5141, 27);
		}

		public static string Text207()
		{
			return StringTable.Cache[207] ?? StringTable.DecodeAndCache(207, 5168, 4);
		}

		public static string Text208()
		{
			return StringTable.Cache[208] ?? StringTable.DecodeAndCache(208, 5172, 17);
		}

		public static string Text209()
		{
			return StringTable.Cache[209] ?? StringTable.DecodeAndCache(209, 5189, 7);
		}

		public static string Text210()
		{
			return StringTable.Cache[210] ?? StringTable.DecodeAndCache(210, 5196, 17);
		}

		public static string Text211()
		{
			return StringTable.Cache[211] ?? StringTable.DecodeAndCache(211, 5213, 13);
		}

		public static string Text212()
		{
			return StringTable.Cache[212] ?? StringTable.DecodeAndCache(212, 5226, 11);
		}

		public static string Text213()
		{
			return StringTable.Cache[213] ?? StringTable.DecodeAndCache(213, 5237, 14);
		}

		public static string Text214()
		{
			return StringTable.Cache[214] ?? StringTable.DecodeAndCache(214, 5251, 25);
		}

		public static string Text215()
		{
			return StringTable.Cache[215] ?? StringTable.DecodeAndCache(215, 5276, 14);
		}

		/// <summary>
		/// Decodes 30 bytes, 5290 through 5319.
		/// </summary>
		public static string Text216()
		{
			return StringTable.Cache[216] ?? StringTable.DecodeAndCache(216, 5290, 30);
		}

		public static string Text217()
		{
			return StringTable.Cache[217] ?? StringTable.DecodeAndCache(217, 5320, 32);
		}

		public static string Text218()
		{
			return StringTable.Cache[218] ?? StringTable.DecodeAndCache(218, 5352, 11);
		}

		public static string Text219()
		{
			return StringTable.Cache[219] ?? StringTable.DecodeAndCache(219, 5363, 21);
		}

		public static string Text220()
		{
			return StringTable.Cache[220] ?? StringTable.DecodeAndCache(220, 5384, 8);
		}

		public static string Text221()
		{
			return StringTable.Cache[221] ?? StringTable.DecodeAndCache(221, 5392, 22);
		}

		/// <summary>
		/// Decodes 30 bytes, 5414 through 5443.
		/// </summary>
		public static string Text222()
		{
			return StringTable.Cache[222] ?? StringTable.DecodeAndCache(222, 5414, 30);
		}

		public static string Text223()
		{
			return StringTable.Cache[223] ?? StringTable.DecodeAndCache(223, 5444, 10);
		}

		public static string Text224()
		{
			return StringTable.Cache[224] ?? StringTable.DecodeAndCache(224, 5454, 15);
		}

		public static string Text225()
		{
			return StringTable.Cache[225] ?? StringTable.DecodeAndCache(225, 5469, 6);
		}

		public static string Text226()
		{
			return StringTable.Cache[226] ?? StringTable.DecodeAndCache(226, 5475, 6);
		}

		public static string Text227()
		{
			return StringTable.Cache[227] ?? StringTable.DecodeAndCache(227, 5481, 4);
		}

		/// <summary>
		/// Decodes 37 bytes, 5485 through 5521. Text231 has the same length at 5534.
		/// </summary>
		public static string Text228()
		{
			return StringTable.Cache[228] ?? StringTable.DecodeAndCache(228, 5485, 37);
		}

		public static string Text229()
		{
			return StringTable.Cache[229] ?? StringTable.DecodeAndCache(229, 5522, 8);
		}

		public static string Text230()
		{
			return StringTable.Cache[230] ?? StringTable.DecodeAndCache(230, 5530, 4);
		}

		public static string Text231()
		{
			return StringTable.Cache[231] ?? StringTable.DecodeAndCache(231, 5534, 37);
		}

		/// <summary>
		/// Decodes 61 bytes, 5571 through 5631. Text233 follows with 60 bytes, 5632 through 5691.
		/// </summary>
		public static string Text232()
		{
			return StringTable.Cache[232] ?? StringTable.DecodeAndCache(232, 5571, 61);
		}

		public static string Text233()
		{
			return StringTable.Cache[233] ?? StringTable.DecodeAndCache(233, 5632, 60);
		}

		public static string Text234()
		{
			return StringTable.Cache[234] ?? StringTable.DecodeAndCache(234, 5692, 17);
		}

		public static string Text235()
		{
			return StringTable.Cache[235] ?? StringTable.DecodeAndCache(235, 5709, 23);
		}

		public static string Text236()
		{
			return StringTable.Cache[236] ?? StringTable.DecodeAndCache(236, 5732, 40);
		}

		/// <summary>
		/// Decodes 76 bytes, 5772 through 5847.
		/// </summary>
		public static string Text237()
		{
			return StringTable.Cache[237] ?? StringTable.DecodeAndCache(237, 5772, 76);
		}

		public static string Text238()
		{
			return StringTable.Cache[238] ?? StringTable.DecodeAndCache(238, 5848, 69);
		}

		public static string Text239()
		{
			return StringTable.Cache[239] ?? StringTable.DecodeAndCache(239, 5917, 40);
		}

		/// <summary>
		/// Decodes 69 bytes, 5957 through 6025, the same length as Text238.
		/// </summary>
		public static string Text240()
		{
			return StringTable.Cache[240] ?? StringTable.DecodeAndCache(240, 5957, 69);
		}

		public static string Text241()
		{
			return StringTable.Cache[241] ?? StringTable.DecodeAndCache(241, 6026, 44);
		}

		/// <summary>
		/// Decodes 102 bytes, 6070 through 6171, the longest slice after Text180.
		/// </summary>
		public static string Text242()
		{
			return StringTable.Cache[242] ?? StringTable.DecodeAndCache(242, 6070, 102);
		}

		public static string Text243()
		{
			return StringTable.Cache[243] ?? StringTable.DecodeAndCache(243, 6172, 28);
		}

		public static string Text244()
		{
			return StringTable.Cache[244] ?? StringTable.DecodeAndCache(244, 6200, 10);
		}

		public static string Text245()
		{
			return StringTable.Cache[245] ?? StringTable.DecodeAndCache(245, 6210, 16);
		}

		public static string Text246()
		{
			return StringTable.Cache[246] ?? StringTable.DecodeAndCache(246, 6226, 11);
		}

		public static string Text247()
		{
			return StringTable.Cache[247] ?? StringTable.DecodeAndCache(247, 6237, 4);
		}

		public static string Text248()
		{
			return StringTable.Cache[248] ?? StringTable.DecodeAndCache(248, 6241, 30);
		}

		public static string Text249()
		{
			return StringTable.Cache[249] ?? StringTable.DecodeAndCache(249, 6271, 11);
		}

		/// <summary>
		/// Decodes the single byte 6282.
		/// </summary>
		public static string Text250()
		{
			return StringTable.Cache[250] ?? StringTable.DecodeAndCache(250, 6282, 1);
		}

		public static string Text251()
		{
			return StringTable.Cache[251] ?? StringTable.DecodeAndCache(251, 6283, 41);
		}

		/// <summary>
		/// First of three 31-byte slices, Text252 to Text254, at offsets 6324, 6355 and 6386.
		/// </summary>
		public static string Text252()
		{
			return StringTable.Cache[252] ?? StringTable.DecodeAndCache(252, 6324, 31);
		}

		public static string Text253()
		{
			return StringTable.Cache[253] ?? StringTable.DecodeAndCache(253, 6355, 31);
		}

		public static string Text254()
		{
			return StringTable.Cache[254] ?? StringTable.DecodeAndCache(254, 6386, 31);
		}

		public static string Text255()
		{
			return StringTable.Cache[255] ?? StringTable.DecodeAndCache(255, 6417, 26);
		}

		public static string Text256()
		{
			return StringTable.Cache[256] ?? StringTable.DecodeAndCache(256, 6443, 14);
		}

		public static string Text257()
		{
			return StringTable.Cache[257] ?? StringTable.DecodeAndCache(257, 6457, 22);
		}

		public static string Text258()
		{
			return StringTable.Cache[258] ?? StringTable.DecodeAndCache(258, 6479, 19);
		}

		/// <summary>
		/// Decodes 2 bytes, 6498 and 6499.
		/// </summary>
		public static string Text259()
		{
			return StringTable.Cache[259] ?? StringTable.DecodeAndCache(259, 6498, 2);
		}

		public static string Text260()
		{
			return StringTable.Cache[260] ?? StringTable.DecodeAndCache(260, 6500, 4);
		}

		public static string Text261()
		{
			return StringTable.Cache[261] ?? StringTable.DecodeAndCache(261, 6504, 9);
		}

		public static string Text262()
		{
			return StringTable.Cache[262] ?? StringTable.DecodeAndCache(262, 6513, 6);
		}

		public static string Text263()
		{
			return StringTable.Cache[263] ?? StringTable.DecodeAndCache(263, 6519, 8);
		}

		public static string Text264()
		{
			return StringTable.Cache[264] ?? StringTable.DecodeAndCache(264, 6527, 12);
		}

		/// <summary>
		/// Decodes 27 bytes, 6539 through 6565.
		/// </summary>
		public static string Text265()
		{
			return StringTable.Cache[265] ?? StringTable.DecodeAndCache(265, 6539, 27);
		}

		public static string Text266()
		{
			return StringTable.Cache[266] ?? StringTable.DecodeAndCache(266, 6566, 4);
		}

		public static string Text267()
		{
			return StringTable.Cache[267] ?? StringTable.DecodeAndCache(267, 6570, 7);
		}

		public static string Text268()
		{
			return StringTable.Cache[268] ?? StringTable.DecodeAndCache(268, 6577, 5);
		}

		public static string Text269()
		{
			return StringTable.Cache[269] ?? StringTable.DecodeAndCache(269, 6582, 26);
		}

		public static string Text270()
		{
			return StringTable.Cache[270] ?? StringTable.DecodeAndCache(270, 6608, 4);
		}

		public static string Text271()
		{
			return StringTable.Cache[271] ?? StringTable.DecodeAndCache(271, 6612, 4);
		}

		public static string Text272()
		{
			return StringTable.Cache[272] ?? StringTable.DecodeAndCache(272, 6616, 2);
		}

		/// <summary>
		/// Decodes the single byte 6618.
		/// </summary>
		public static string Text273()
		{
			return StringTable.Cache[273] ?? StringTable.DecodeAndCache(273, 6618, 1);
		}

		/// <summary>
		/// Decodes 38 bytes, 6619 through 6656.
		/// </summary>
		public static string Text274()
		{
			return StringTable.Cache[274] ?? StringTable.DecodeAndCache(274, 6619, 38);
		}

		public static string Text275()
		{
			return StringTable.Cache[275] ?? StringTable.DecodeAndCache(275, 6657, 12);
		}

		public static string Text276()
		{
			return StringTable.Cache[276] ?? StringTable.DecodeAndCache(276, 6669, 17);
		}

		public static string Text277()
		{
			return StringTable.Cache[277] ?? StringTable.DecodeAndCache(277, 6686, 16);
		}

		public static string Text278()
		{
			return StringTable.Cache[278] ?? StringTable.DecodeAndCache(278, 6702, 14);
		}

		public static string Text279()
		{
			return StringTable.Cache[279] ?? StringTable.DecodeAndCache(279, 6716, 5);
		}

		public static string Text280()
		{
			return StringTable.Cache[280] ?? StringTable.DecodeAndCache(280, 6721, 7);
		}

		public static string Text281()
		{
			return StringTable.Cache[281] ?? StringTable.DecodeAndCache(281, 6728, 3);
		}

		/// <summary>
		/// Decodes the single byte 6731.
		/// </summary>
		public static string Text282()
		{
			return StringTable.Cache[282] ?? StringTable.DecodeAndCache(282, 6731, 1);
		}

		/// <summary>
		/// Decodes 32 bytes, 6732 through 6763.
		/// </summary>
		public static string Text283()
		{
			return StringTable.Cache[283] ?? StringTable.DecodeAndCache(283, 6732, 32);
		}

		public static string Text284()
		{
			return StringTable.Cache[284] ?? StringTable.DecodeAndCache(284, 6764, 27);
		}

		public static string Text285()
		{
			return StringTable.Cache[285] ?? StringTable.DecodeAndCache(285, 6791, 19);
		}

		/// <summary>
		/// Text286 and Text287 are adjacent 3-byte slices, 6810 to 6812 and 6813 to 6815.
		/// </summary>
		public static string Text286()
		{
			return StringTable.Cache[286] ?? StringTable.DecodeAndCache(286, 6810, 3);
		}

		public static string Text287()
		{
			return StringTable.Cache[287] ?? StringTable.DecodeAndCache(287, 6813, 3);
		}

		public static string Text288()
		{
			return StringTable.Cache[288] ?? StringTable.DecodeAndCache(288, 6816, 5);
		}

		public static string Text289()
		{
			return StringTable.Cache[289] ?? StringTable.DecodeAndCache(289, 6821, 3);
		}

		public static string Text290()
		{
			return StringTable.Cache[290] ?? StringTable.DecodeAndCache(290, 6824, 14);
		}

		public static string Text291()
		{
			return StringTable.Cache[291] ?? StringTable.DecodeAndCache(291, 6838, 17);
		}

		/// <summary>
		/// First of six 4-byte slices, Text292 to Text297, at offsets 6855 + 4k, ending at byte
		/// 6878.
		/// </summary>
		public static string Text292()
		{
			return StringTable.Cache[292] ?? StringTable.DecodeAndCache(292, 6855, 4);
		}

		public static string Text293()
		{
			return StringTable.Cache[293] ?? StringTable.DecodeAndCache(293, 6859, 4);
		}

		public static string Text294()
		{
			return StringTable.Cache[294] ?? StringTable.DecodeAndCache(294, 6863, 4);
		}

		public static string Text295()
		{
			return StringTable.Cache[295] ?? StringTable.DecodeAndCache(295, 6867, 4);
		}

		public static string Text296()
		{
			return StringTable.Cache[296] ?? StringTable.DecodeAndCache(296, 6871, 4);
		}

		public static string Text297()
		{
			return StringTable.Cache[297] ?? StringTable.DecodeAndCache(297, 6875, 4);
		}

		/// <summary>
		/// Decodes 50 bytes, 6879 through 6928. The 4-byte run then resumes with Text299 to
		/// Text302, covering 6929 through 6944.
		/// </summary>
		public static string Text298()
		{
			return StringTable.Cache[298] ?? StringTable.DecodeAndCache(298, 6879, 50);
		}

		public static string Text299()
		{
			return StringTable.Cache[299] ?? StringTable.DecodeAndCache(299, 6929, 4);
		}

		public static string Text300()
		{
			return StringTable.Cache[300] ?? StringTable.DecodeAndCache(300, 6933, 4);
		}

		public static string Text301()
		{
			return StringTable.Cache[301] ?? StringTable.DecodeAndCache(301, 6937, 4);
		}

		public static string Text302()
		{
			return StringTable.Cache[302] ?? StringTable.DecodeAndCache(302, 6941, 4);
		}

		/// <summary>
		/// Decodes 2 bytes, 6945 and 6946. Text304 then takes 4 bytes, and Text305 and Text306 take
		/// 2 bytes each.
		/// </summary>
		public static string Text303()
		{
			return StringTable.Cache[303] ?? StringTable.DecodeAndCache(303, 6945, 2);
		}

		public static string Text304()
		{
			return StringTable.Cache[304] ?? StringTable.DecodeAndCache(304, 6947, 4);
		}

		public static string Text305()
		{
			return StringTable.Cache[305] ?? StringTable.DecodeAndCache(305, 6951, 2);
		}

		public static string Text306()
		{
			return StringTable.Cache[306] ?? StringTable.DecodeAndCache(306, 6953, 2);
		}

		/// <summary>
		/// Decodes 22 bytes, 6955 through 6976.
		/// </summary>
		public static string Text307()
		{
			return StringTable.Cache[307] ?? StringTable.DecodeAndCache(307, 6955, 22);
		}

		public static string Text308()
		{
			return StringTable.Cache[308] ?? StringTable.DecodeAndCache(308, 6977, 7);
		}

		public static string Text309()
		{
			return StringTable.Cache[309] ?? StringTable.DecodeAndCache(309, 6984, 14);
		}

		public static string Text310()
		{
			return StringTable.Cache[310] ?? StringTable.DecodeAndCache(310, 6998, 5);
		}

		public static string Text311()
		{
			return StringTable.Cache[311] ?? StringTable.DecodeAndCache(311, 7003, 15);
		}

		public static string Text312()
		{
			return StringTable.Cache[312] ?? StringTable.DecodeAndCache(312, 7018, 8);
		}

		/// <summary>
		/// Decodes 20 bytes, 7026 through 7045.
		/// </summary>
		public static string Text313()
		{
			return StringTable.Cache[313] ?? StringTable.DecodeAndCache(313, 7026, 20);
		}

		public static string Text314()
		{
			return StringTable.Cache[314] ?? StringTable.DecodeAndCache(314, 7046, 7);
		}

		public static string Text315()
		{
			return StringTable.Cache[315] ?? StringTable.DecodeAndCache(315, 7053, 17);
		}

		public static string Text316()
		{
			return StringTable.Cache[316] ?? StringTable.DecodeAndCache(316, 7070, 8);
		}

		public static string Text317()
		{
			return StringTable.Cache[317] ?? StringTable.DecodeAndCache(317, 7078, 16);
		}

		/// <summary>
		/// Decodes 26 bytes, 7094 through 7119.
		/// </summary>
		public static string Text318()
		{
			return StringTable.Cache[318] ?? StringTable.DecodeAndCache(318, 7094, 26);
		}

		/// <summary>
		/// Decodes the single byte 7120.
		/// </summary>
		public static string Text319()
		{
			return StringTable.Cache[319] ?? StringTable.DecodeAndCache(319, 7120, 1);
		}

		/// <summary>
		/// Text320 and Text321 are adjacent 24-byte slices, 7121 to 7144 and 7145 to 7168.
		/// </summary>
		public static string Text320()
		{
			return StringTable.Cache[320] ?? StringTable.DecodeAndCache(320, 7121, 24);
		}

		public static string Text321()
		{
			return StringTable.Cache[321] ?? StringTable.DecodeAndCache(321, 7145, 24);
		}

		public static string Text322()
		{
			return StringTable.Cache[322] ?? StringTable.DecodeAndCache(322, 7169, 26);
		}

		public static string Text323()
		{
			return StringTable.Cache[323] ?? StringTable.DecodeAndCache(323, 7195, 28);
		}

		public static string Text324()
		{
			return StringTable.Cache[324] ?? StringTable.DecodeAndCache(324, 7223, 27);
		}

		/// <summary>
		/// Decodes 62 bytes, 7250 through 7311.
		/// </summary>
		public static string Text325()
		{
			return StringTable.Cache[325] ?? StringTable.DecodeAndCache(325, 7250, 62);
		}

		public static string Text326()
		{
			return StringTable.Cache[326] ?? StringTable.DecodeAndCache(326, 7312, 31);
		}

		public static string Text327()
		{
			return StringTable.Cache[327] ?? StringTable.DecodeAndCache(327, 7343, 33);
		}

		public static string Text328()
		{
			return StringTable.Cache[328] ?? StringTable.DecodeAndCache(328, 7376, 23);
		}

		public static string Text329()
		{
			return StringTable.Cache[329] ?? StringTable.DecodeAndCache(329, 7399, 18);
		}

		public static string Text330()
		{
			return StringTable.Cache[330] ?? StringTable.DecodeAndCache(330, 7417, 16);
		}

		public static string Text331()
		{
			return StringTable.Cache[331] ?? StringTable.DecodeAndCache(331, 7433, 15);
		}

		public static string Text332()
		{
			return StringTable.Cache[332] ?? StringTable.DecodeAndCache(332, 7448, 4);
		}

		public static string Text333()
		{
			return StringTable.Cache[333] ?? StringTable.DecodeAndCache(333, 7452, 7);
		}

		/// <summary>
		/// Decodes 47 bytes, 7459 through 7505.
		/// </summary>
		public static string Text334()
		{
			return StringTable.Cache[334] ?? StringTable.DecodeAndCache(334, 7459, 47);
		}

		/// <summary>
		/// Decodes 43 bytes, 7506 through 7548.
		/// </summary>
		public static string Text335()
		{
			return StringTable.Cache[335] ?? StringTable.DecodeAndCache(335, 7506, 43);
		}

		public static string Text336()
		{
			return StringTable.Cache[336] ?? StringTable.DecodeAndCache(336, 7549, 29);
		}

		public static string Text337()
		{
			return StringTable.Cache[337] ?? StringTable.DecodeAndCache(337, 7578, 14);
		}

		public static string Text338()
		{
			return StringTable.Cache[338] ?? StringTable.DecodeAndCache(338, 7592, 23);
		}

		public static string Text339()
		{
			return StringTable.Cache[339] ?? StringTable.DecodeAndCache(339, 7615, 19);
		}

		public static string Text340()
		{
			return StringTable.Cache[340] ?? StringTable.DecodeAndCache(340, 7634, 25);
		}

		public static string Text341()
		{
			return StringTable.Cache[341] ?? StringTable.DecodeAndCache(341, 7659, 20);
		}

		public static string Text342()
		{
			return StringTable.Cache[342] ?? StringTable.DecodeAndCache(342, 7679, 19);
		}

		/// <summary>
		/// Decodes 55 bytes, 7698 through 7752.
		/// </summary>
		public static string Text343()
		{
			return StringTable.Cache[343] ?? StringTable.DecodeAndCache(343, 7698, 55);
		}

		public static string Text344()
		{
			return StringTable.Cache[344] ?? StringTable.DecodeAndCache(344, 7753, 20);
		}

		public static string Text345()
		{
			return StringTable.Cache[345] ?? StringTable.DecodeAndCache(345, 7773, 25);
		}

		public static string Text346()
		{
			return StringTable.Cache[346] ?? StringTable.DecodeAndCache(346, 7798, 23);
		}

		public static string Text347()
		{
			return StringTable.Cache[347] ?? StringTable.DecodeAndCache(347, 7821, 3);
		}

		/// <summary>
		/// Decodes the single byte 7824.
		/// </summary>
		public static string Text348()
		{
			return StringTable.Cache[348] ?? StringTable.DecodeAndCache(348, 7824, 1);
		}

		/// <summary>
		/// Decodes 44 bytes, 7825 through 7868.
		/// </summary>
		public static string Text349()
		{
			return StringTable.Cache[349] ?? StringTable.DecodeAndCache(349, 7825, 44);
		}

		public static string Text350()
		{
			return StringTable.Cache[350] ?? StringTable.DecodeAndCache(350, 7869, 23);
		}

		/// <summary>
		/// Decodes the single byte 7892. Text352 takes the next single byte, 7893.
		/// </summary>
		public static string Text351()
		{
			return StringTable.Cache[351] ?? StringTable.DecodeAndCache(351, 7892, 1);
		}

		public static string Text352()
		{
			return StringTable.Cache[352] ?? StringTable.DecodeAndCache(352, 7893, 1);
		}

		/// <summary>
		/// Last slice: 7 bytes, 7894 through 7900. The sum 7894 + 7 = 7901 sets the minimum length
		/// of EncodedData, and slot 353 is why Cache needs 354 entries.
		/// </summary>
		public static string Text353()
		{
			return StringTable.Cache[353] ?? StringTable.DecodeAndCache(353, 7894, 7);
		}
	}
}
