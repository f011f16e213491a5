/*
 * Serves 374 text values from one shared UTF-8 byte buffer, decoding each value on first request
 * and keeping the result. Each StringN accessor passes its own slot number, byte offset and byte
 * length to Decode, which turns that span of stringData into a string, stores it in stringCache at
 * that slot and returns it. Later calls find the stored string and skip decoding. Both static
 * arrays are assigned outside this code and must be set before any accessor runs. stringData needs
 * at least 9907 bytes and stringCache at least 374 slots.
 */
using System.Runtime.InteropServices;

namespace ValbeVio {
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  internal partial class StringTable {
    /// <summary>
    /// The whole encoded text as one block of bytes, with no separators or terminators. Each value
    /// is found only by its offset and byte length. The spans sit end to end in slot order: String0
    /// covers bytes 0 to 28, and String1 starts at 29, where those 29 bytes end. The last span,
    /// String373, covers 9895 to 9906, so an array shorter than 9907 bytes fails on the highest
    /// slots.
    /// </summary>
    internal static byte[] stringData;
    /// <summary>
    /// One slot per accessor, indexed by the number in the method name, from 0 to 373. A null slot
    /// means the value has not been decoded yet; any non-null string, including an empty one,
    /// counts as cached. The array must exist before the first call, or every accessor throws a
    /// NullReferenceException before Decode is reached.
    /// </summary>
    internal static string[] stringCache;
    /// <summary>
    /// Shared by every accessor. The caller supplies all three numbers, and nothing here checks
    /// that index, offset and length belong together. A wrong pair would store the wrong text in a
    /// slot that the accessors read from then on.
    /// </summary>
    private static string Decode(int index, int offset, int length) {
      // Length counts bytes, not characters. A span holding multi-byte UTF-8 sequences yields a
      // shorter string, for example 29 bytes of two-byte characters give fewer than 29 chars.
      // Encoding.UTF8 substitutes U+FFFD for malformed sequences instead of throwing. GetString
      // throws ArgumentNullException when stringData is null and ArgumentOutOfRangeException when
      // offset plus length passes the array end.
      string text = System.Text.Encoding.UTF8.GetString(stringData, offset, length);
      // Writing the slot before returning is what makes later calls cheap: the accessor's ?? sees
      // a non-null value and never reaches Decode again. There is no lock. Two threads that miss
      // the same slot each decode and store their own string, and the last write stays, but both
      // decoded the same bytes. Nothing clears a slot, so replacing stringData after a value is
      // cached does not change what the accessor returns.
      stringCache[index] = text;
      // Returns the same instance just stored. Callers of one accessor get one shared string
      // object after the first decode, except during the unsynchronized race noted above.
      return text;
    }
    public static string String0() {
      // Read on the first call: slot 0 is null, so Decode(0, 0, 29) reads bytes 0 to 28 and fills
      // the slot. On the second call, stringCache[0] is non-null and is returned directly, with no
      // decoding.
      return stringCache[0] ?? Decode(0, 0, 29);
    }
    public static string String1() {
      // The offset 29 comes from String0's offset 0 plus its length 29. Every accessor's offset is
      // derived the same way from the one before it.
      return stringCache[1] ?? Decode(1, 29, 15);
    }
    public static string String2() {
      // A 1-byte span decodes to exactly one char when the byte is below 0x80. If the byte starts
      // a multi-byte sequence, UTF8 yields the replacement character.
      return stringCache[2] ?? Decode(2, 44, 1);
    }
    public static string String3() {
      // 45 is 44 plus String2's single byte. Offsets advance by the previous length, whatever that
      // length is.
      return stringCache[3] ?? Decode(3, 45, 39);
    }
    public static string String4() {
      // Spans 84 to 101. Slot number, offset and length are literals repeated in each accessor, so
      // moving bytes in stringData means updating the offsets of every later accessor.
      return stringCache[4] ?? Decode(4, 84, 18);
    }
    public static string String5() {
      return stringCache[5] ?? Decode(5, 102, 34);
    }
    public static string String6() {
      return stringCache[6] ?? Decode(6, 136, 5);
    }
    public static string String7() {
      return stringCache[7] ?? Decode(7, 141, 37);
    }
    public static string String8() {
      return stringCache[8] ?? Decode(8, 178, 31);
    }
    public static string String9() {
      // The slot argument always equals the method's number. Each accessor therefore caches into,
      // and reads from, only its own entry.
      return stringCache[9] ?? Decode(9, 209, 28);
    }
    public static string String10() {
      return stringCache[10] ?? Decode(10, 237, 30);
    }
    public static string String11() {
      return stringCache[11] ?? Decode(11, 267, 37);
    }
    public static string String12() {
      return stringCache[12] ?? Decode(12, 304, 32);
    }
    public static string String13() {
      return stringCache[13] ?? Decode(13, 336, 40);
    }
    public static string String14() {
      return stringCache[14] ?? Decode(14, 376, 6);
    }
    public static string String15() {
      return stringCache[15] ?? Decode(15, 382, 3);
    }
    public static string String16() {
      return stringCache[16] ?? Decode(16, 385, 49);
    }
    public static string String17() {
      // Length 0 makes GetString return an empty string, which Decode stores. An empty string is
      // non-null, so later calls return it without decoding again. The offset 434 is still checked
      // against the array bounds.
      return stringCache[17] ?? Decode(17, 434, 0);
    }
    public static string String18() {
      // Shares offset 434 with String17, because String17 occupies no bytes: 434 plus 0 is 434.
      // This span runs from 434 to 540.
      return stringCache[18] ?? Decode(18, 434, 107);
    }
    public static string String19() {
      // At 197 bytes this span is among the longest. 541 plus 197 gives 738, the offset String20
      // uses.
      return stringCache[19] ?? Decode(19, 541, 197);
    }
    public static string String20() {
      return stringCache[20] ?? Decode(20, 738, 10);
    }
    public static string String21() {
      return stringCache[21] ?? Decode(21, 748, 21);
    }
    public static string String22() {
      // 769 plus 212 gives 981, the start of String23. At 232 bytes, String23 is the longest span
      // in the table.
      return stringCache[22] ?? Decode(22, 769, 212);
    }
    public static string String23() {
      return stringCache[23] ?? Decode(23, 981, 232);
    }
    public static string String24() {
      return stringCache[24] ?? Decode(24, 1213, 16);
    }
    public static string String25() {
      return stringCache[25] ?? Decode(25, 1229, 4);
    }
    public static string String26() {
      return stringCache[26] ?? Decode(26, 1233, 9);
    }
    public static string String27() {
      return stringCache[27] ?? Decode(27, 1242, 7);
    }
    public static string String28() {
      return stringCache[28] ?? Decode(28, 1249, 7);
    }
    public static string String29() {
      return stringCache[29] ?? Decode(29, 1256, 13);
    }
    public static string String30() {
      return stringCache[30] ?? Decode(30, 1269, 8);
    }
    public static string String31() {
      return stringCache[31] ?? Decode(31, 1277, 5);
    }
    public static string String32() {
      return stringCache[32] ?? Decode(32, 1282, 10);
    }
    public static string String33() {
      return stringCache[33] ?? Decode(33, 1292, 9);
    }
    public static string String34() {
      return stringCache[34] ?? Decode(34, 1301, 11);
    }
    public static string String35() {
      return stringCache[35] ?? Decode(35, 1312, 11);
    }
    public static string String36() {
      return stringCache[36] ?? Decode(36, 1323, 7);
    }
    public static string String37() {
      return stringCache[37] ?? Decode(37, 1330, 8);
    }
    public static string String38() {
      return stringCache[38] ?? Decode(38, 1338, 16);
    }
    public static string String39() {
      return stringCache[39] ?? Decode(39, 1354, 7);
    }
    public static string String40() {
      // Single-byte spans such as this one (1361) and String41 (1362) sit next to each other. Each
      // still has its own slot, so caching one does not fill the other.
      return stringCache[40] ?? Decode(40, 1361, 1);
    }
    public static string String41() {
      return stringCache[41] ?? Decode(41, 1362, 1);
    }
    public static string String42() {
      return stringCache[42] ?? Decode(42, 1363, 13);
    }
    public static string String43() {
      return stringCache[43] ?? Decode(43, 1376, 7);
    }
    public static string String44() {
      return stringCache[44] ?? Decode(44, 1383, 7);
    }
    public static string String45() {
      // Another 1-byte span, at 1390. Decoding a span this short is cheap, but the value is still
      // cached after the first call.
      return stringCache[45] ?? Decode(45, 1390, 1);
    }
    public static string String46() {
      return stringCache[46] ?? Decode(46, 1391, 18);
    }
    public static string String47() {
      return stringCache[47] ?? Decode(47, 1409, 7);
    }
    public static string String48() {
      return stringCache[48] ?? Decode(48, 1416, 6);
    }
    public static string String49() {
      return stringCache[49] ?? Decode(49, 1422, 63);
    }
    public static string String50() {
      return stringCache[50] ?? Decode(50, 1485, 10);
    }
    public static string String51() {
      return stringCache[51] ?? Decode(51, 1495, 26);
    }
    public static string String52() {
      return stringCache[52] ?? Decode(52, 1521, 41);
    }
    public static string String53() {
      return stringCache[53] ?? Decode(53, 1562, 49);
    }
    public static string String54() {
      return stringCache[54] ?? Decode(54, 1611, 41);
    }
    public static string String55() {
      return stringCache[55] ?? Decode(55, 1652, 41);
    }
    public static string String56() {
      return stringCache[56] ?? Decode(56, 1693, 11);
    }
    public static string String57() {
      return stringCache[57] ?? Decode(57, 1704, 34);
    }
    public static string String58() {
      return stringCache[58] ?? Decode(58, 1738, 11);
    }
    public static string String59() {
      return stringCache[59] ?? Decode(59, 1749, 7);
    }
    public static string String60() {
      return stringCache[60] ?? Decode(60, 1756, 14);
    }
    public static string String61() {
      return stringCache[61] ?? Decode(61, 1770, 1);
    }
    public static string String62() {
      return stringCache[62] ?? Decode(62, 1771, 31);
    }
    public static string String63() {
      return stringCache[63] ?? Decode(63, 1802, 26);
    }
    public static string String64() {
      return stringCache[64] ?? Decode(64, 1828, 1);
    }
    public static string String65() {
      return stringCache[65] ?? Decode(65, 1829, 26);
    }
    public static string String66() {
      return stringCache[66] ?? Decode(66, 1855, 4);
    }
    public static string String67() {
      return stringCache[67] ?? Decode(67, 1859, 22);
    }
    public static string String68() {
      return stringCache[68] ?? Decode(68, 1881, 9);
    }
    public static string String69() {
      return stringCache[69] ?? Decode(69, 1890, 1);
    }
    public static string String70() {
      return stringCache[70] ?? Decode(70, 1891, 31);
    }
    public static string String71() {
      return stringCache[71] ?? Decode(71, 1922, 6);
    }
    public static string String72() {
      return stringCache[72] ?? Decode(72, 1928, 9);
    }
    public static string String73() {
      return stringCache[73] ?? Decode(73, 1937, 40);
    }
    public static string String74() {
      return stringCache[74] ?? Decode(74, 1977, 1);
    }
    public static string String75() {
      return stringCache[75] ?? Decode(75, 1978, 81);
    }
    public static string String76() {
      return stringCache[76] ?? Decode(76, 2059, 35);
    }
    public static string String77() {
      return stringCache[77] ?? Decode(77, 2094, 82);
    }
    public static string String78() {
      return stringCache[78] ?? Decode(78, 2176, 16);
    }
    public static string String79() {
      // Two bytes can hold two ASCII characters or one two-byte UTF-8 character. Either way, the
      // length passed is the byte count.
      return stringCache[79] ?? Decode(79, 2192, 2);
    }
    public static string String80() {
      return stringCache[80] ?? Decode(80, 2194, 8);
    }
    public static string String81() {
      return stringCache[81] ?? Decode(81, 2202, 6);
    }
    public static string String82() {
      return stringCache[82] ?? Decode(82, 2208, 7);
    }
    public static string String83() {
      return stringCache[83] ?? Decode(83, 2215, 16);
    }
    public static string String84() {
      return stringCache[84] ?? Decode(84, 2231, 1);
    }
    public static string String85() {
      return stringCache[85] ?? Decode(85, 2232, 3);
    }
    public static string String86() {
      return stringCache[86] ?? Decode(86, 2235, 2);
    }
    public static string String87() {
      return stringCache[87] ?? Decode(87, 2237, 2);
    }
    public static string String88() {
      return stringCache[88] ?? Decode(88, 2239, 23);
    }
    public static string String89() {
      return stringCache[89] ?? Decode(89, 2262, 68);
    }
    public static string String90() {
      return stringCache[90] ?? Decode(90, 2330, 33);
    }
    public static string String91() {
      return stringCache[91] ?? Decode(91, 2363, 2);
    }
    public static string String92() {
      return stringCache[92] ?? Decode(92, 2365, 30);
    }
    public static string String93() {
      return stringCache[93] ?? Decode(93, 2395, 14);
    }
    public static string String94() {
      return stringCache[94] ?? Decode(94, 2409, 64);
    }
    public static string String95() {
      return stringCache[95] ?? Decode(95, 2473, 63);
    }
    public static string String96() {
      return stringCache[96] ?? Decode(96, 2536, 51);
    }
    public static string String97() {
      return stringCache[97] ?? Decode(97, 2587, 50);
    }
    public static string String98() {
      return stringCache[98] ?? Decode(98, 2637, 48);
    }
    public static string String99() {
      return stringCache[99] ?? Decode(99, 2685, 58);
    }
    public static string String100() {
      return stringCache[100] ?? Decode(100, 2743, 57);
    }
    public static string String101() {
      return stringCache[101] ?? Decode(101, 2800, 54);
    }
    public static string String102() {
      return stringCache[102] ?? Decode(102, 2854, 52);
    }
    public static string String103() {
      // 120 bytes starting at 2906. The next span begins at 3026.
      return stringCache[103] ?? Decode(103, 2906, 120);
    }
    public static string String104() {
      return stringCache[104] ?? Decode(104, 3026, 81);
    }
    public static string String105() {
      return stringCache[105] ?? Decode(105, 3107, 11);
    }
    public static string String106() {
      return stringCache[106] ?? Decode(106, 3118, 114);
    }
    public static string String107() {
      return stringCache[107] ?? Decode(107, 3232, 75);
    }
    public static string String108() {
      return stringCache[108] ?? Decode(108, 3307, 21);
    }
    public static string String109() {
      return stringCache[109] ?? Decode(109, 3328, 10);
    }
    public static string String110() {
      return stringCache[110] ?? Decode(110, 3338, 26);
    }
    public static string String111() {
      // String111 through String115 are five consecutive 5-byte spans at 3364, 3369, 3374, 3379
      // and 3384. Equal lengths say nothing about equal content, since each reads different bytes.
      return stringCache[111] ?? Decode(111, 3364, 5);
    }
    public static string String112() {
      return stringCache[112] ?? Decode(112, 3369, 5);
    }
    public static string String113() {
      return stringCache[113] ?? Decode(113, 3374, 5);
    }
    public static string String114() {
      return stringCache[114] ?? Decode(114, 3379, 5);
    }
    public static string String115() {
      return stringCache[115] ?? Decode(115, 3384, 5);
    }
    public static string String116() {
      return stringCache[116] ?? Decode(116, 3389, 44);
    }
    public static string String117() {
      return stringCache[117] ?? Decode(117, 3433, 8);
    }
    public static string String118() {
      return stringCache[118] ?? Decode(118, 3441, 5);
    }
    public static string String119() {
      return stringCache[119] ?? Decode(119, 3446, 4);
    }
    public static string String120() {
      // String120 through String126 are seven 2-byte spans from 3450 to 3463. String127 then
      // starts at 3464.
      return stringCache[120] ?? Decode(120, 3450, 2);
    }
    public static string String121() {
      return stringCache[121] ?? Decode(121, 3452, 2);
    }
    public static string String122() {
      return stringCache[122] ?? Decode(122, 3454, 2);
    }
    public static string String123() {
      return stringCache[123] ?? Decode(123, 3456, 2);
    }
    public static string String124() {
      return stringCache[124] ?? Decode(124, 3458, 2);
    }
    public static string String125() {
      return stringCache[125] ?? Decode(125, 3460, 2);
    }
    public static string String126() {
      return stringCache[126] ?? Decode(126, 3462, 2);
    }
    public static string String127() {
      return stringCache[127] ?? Decode(127, 3464, 4);
    }
    public static string String128() {
      return stringCache[128] ?? Decode(128, 3468, 37);
    }
    public static string String129() {
      return stringCache[129] ?? Decode(129, 3505, 50);
    }
    public static string String130() {
      return stringCache[130] ?? Decode(130, 3555, 114);
    }
    public static string String131() {
      return stringCache[131] ?? Decode(131, 3669, 39);
    }
    public static string String132() {
      return stringCache[132] ?? Decode(132, 3708, 8);
    }
    public static string String133() {
      return stringCache[133] ?? Decode(133, 3716, 10);
    }
    public static string String134() {
      return stringCache[134] ?? Decode(134, 3726, 10);
    }
    public static string String135() {
      return stringCache[135] ?? Decode(135, 3736, 4);
    }
    public static string String136() {
      return stringCache[136] ?? Decode(136, 3740, 16);
    }
    public static string String137() {
      return stringCache[137] ?? Decode(137, 3756, 16);
    }
    public static string String138() {
      return stringCache[138] ?? Decode(138, 3772, 12);
    }
    public static string String139() {
      return stringCache[139] ?? Decode(139, 3784, 32);
    }
    public static string String140() {
      return stringCache[140] ?? Decode(140, 3816, 15);
    }
    public static string String141() {
      return stringCache[141] ?? Decode(141, 3831, 40);
    }
    public static string String142() {
      return stringCache[142] ?? Decode(142, 3871, 81);
    }
    public static string String143() {
      return stringCache[143] ?? Decode(143, 3952, 70);
    }
    public static string String144() {
      return stringCache[144] ?? Decode(144, 4022, 38);
    }
    public static string String145() {
      return stringCache[145] ?? Decode(145, 4060, 39);
    }
    public static string String146() {
      return stringCache[146] ?? Decode(146, 4099, 37);
    }
    public static string String147() {
      return stringCache[147] ?? Decode(147, 4136, 12);
    }
    public static string String148() {
      return stringCache[148] ?? Decode(148, 4148, 12);
    }
    public static string String149() {
      return stringCache[149] ?? Decode(149, 4160, 26);
    }
    public static string String150() {
      return stringCache[150] ?? Decode(150, 4186, 26);
    }
    public static string String151() {
      return stringCache[151] ?? Decode(151, 4212, 22);
    }
    public static string String152() {
      return stringCache[152] ?? Decode(152, 4234, 23);
    }
    public static string String153() {
      return stringCache[153] ?? Decode(153, 4257, 22);
    }
    public static string String154() {
      return stringCache[154] ?? Decode(154, 4279, 62);
    }
    public static string String155() {
      return stringCache[155] ?? Decode(155, 4341, 15);
    }
    public static string String156() {
      return stringCache[156] ?? Decode(156, 4356, 7);
    }
    public static string String157() {
      return stringCache[157] ?? Decode(157, 4363, 13);
    }
    public static string String158() {
      return stringCache[158] ?? Decode(158, 4376, 13);
    }
    public static string String159() {
      return stringCache[159] ?? Decode(159, 4389, 14);
    }
    public static string String160() {
      return stringCache[160] ?? Decode(160, 4403, 50);
    }
    public static string String161() {
      return stringCache[161] ?? Decode(161, 4453, 13);
    }
    public static string String162() {
      return stringCache[162] ?? Decode(162, 4466, 3);
    }
    public static string String163() {
      return stringCache[163] ?? Decode(163, 4469, 8);
    }
    public static string String164() {
      return stringCache[164] ?? Decode(164, 4477, 3);
    }
    public static string String165() {
      return stringCache[165] ?? Decode(165, 4480, 2);
    }
    public static string String166() {
      return stringCache[166] ?? Decode(166, 4482, 3);
    }
    public static string String167() {
      return stringCache[167] ?? Decode(167, 4485, 5);
    }
    public static string String168() {
      return stringCache[168] ?? Decode(168, 4490, 24);
    }
    public static string String169() {
      return stringCache[169] ?? Decode(169, 4514, 25);
    }
    public static string String170() {
      return stringCache[170] ?? Decode(170, 4539, 34);
    }
    public static string String171() {
      return stringCache[171] ?? Decode(171, 4573, 26);
    }
    public static string String172() {
      return stringCache[172] ?? Decode(172, 4599, 34);
    }
    public static string String173() {
      return stringCache[173] ?? Decode(173, 4633, 33);
    }
    public static string String174() {
      return stringCache[174] ?? Decode(174, 4666, 34);
    }
    public static string String175() {
      return stringCache[175] ?? Decode(175, 4700, 14);
    }
    public static string String176() {
      return stringCache[176] ?? Decode(176, 4714, 11);
    }
    public static string String177() {
      return stringCache[177] ?? Decode(177, 4725, 8);
    }
    public static string String178() {
      return stringCache[178] ?? Decode(178, 4733, 3);
    }
    public static string String179() {
      return stringCache[179] ?? Decode(179, 4736, 8);
    }
    public static string String180() {
      return stringCache[180] ?? Decode(180, 4744, 7);
    }
    public static string String181() {
      return stringCache[181] ?? Decode(181, 4751, 9);
    }
    public static string String182() {
      // From here, String182 to String191 are mostly spans over 120 bytes. For example, 4760 plus
      // 141 gives 4901 for String183.
      return stringCache[182] ?? Decode(182, 4760, 141);
    }
    public static string String183() {
      return stringCache[183] ?? Decode(183, 4901, 144);
    }
    public static string String184() {
      return stringCache[184] ?? Decode(184, 5045, 126);
    }
    public static string String185() {
      return stringCache[185] ?? Decode(185, 5171, 129);
    }
    public static string String186() {
      return stringCache[186] ?? Decode(186, 5300, 130);
    }
    public static string String187() {
      return stringCache[187] ?? Decode(187, 5430, 131);
    }
    public static string String188() {
      return stringCache[188] ?? Decode(188, 5561, 54);
    }
    public static string String189() {
      return stringCache[189] ?? Decode(189, 5615, 121);
    }
    public static string String190() {
      // 159 bytes, ending at 5894. String191 starts at 5895.
      return stringCache[190] ?? Decode(190, 5736, 159);
    }
    public static string String191() {
      return stringCache[191] ?? Decode(191, 5895, 150);
    }
    public static string String192() {
      return stringCache[192] ?? Decode(192, 6045, 44);
    }
    public static string String193() {
      return stringCache[193] ?? Decode(193, 6089, 14);
    }
    public static string String194() {
      return stringCache[194] ?? Decode(194, 6103, 17);
    }
    public static string String195() {
      return stringCache[195] ?? Decode(195, 6120, 7);
    }
    public static string String196() {
      return stringCache[196] ?? Decode(196, 6127, 13);
    }
    public static string String197() {
      return stringCache[197] ?? Decode(197, 6140, 3);
    }
    public static string String198() {
      return stringCache[198] ?? Decode(198, 6143, 17);
    }
    public static string String199() {
      return stringCache[199] ?? Decode(199, 6160, 45);
    }
    public static string String200() {
      return stringCache[200] ?? Decode(200, 6205, 3);
    }
    public static string String201() {
      return stringCache[201] ?? Decode(201, 6208, 17);
    }
    public static string String202() {
      return stringCache[202] ?? Decode(202, 6225, 48);
    }
    public static string String203() {
      return stringCache[203] ?? Decode(203, 6273, 12);
    }
    public static string String204() {
      return stringCache[204] ?? Decode(204, 6285, 134);
    }
    public static string String205() {
      return stringCache[205] ?? Decode(205, 6419, 14);
    }
    public static string String206() {
      return stringCache[206] ?? Decode(206, 6433, 12);
    }
    public static string String207() {
      return stringCache[207] ?? Decode(207, 6445, 13);
    }
    public static string String208() {
      return stringCache[208] ?? Decode(208, 6458, 13);
    }
    public static string String209() {
      return stringCache[209] ?? Decode(209, 6471, 16);
    }
    public static string String210() {
      return stringCache[210] ?? Decode(210, 6487, 12);
    }
    public static string String211() {
      return stringCache[211] ?? Decode(211, 6499, 20);
    }
    public static string String212() {
      return stringCache[212] ?? Decode(212, 6519, 16);
    }
    public static string String213() {
      // Single byte at 6535. String214 then starts at 6536.
      return stringCache[213] ?? Decode(213, 6535, 1);
    }
    public static string String214() {
      return stringCache[214] ?? Decode(214, 6536, 15);
    }
    public static string String215() {
      return stringCache[215] ?? Decode(215, 6551, 8);
    }
    public static string String216() {
      return stringCache[216] ?? Decode(216, 6559, 15);
    }
    public static string String217() {
      return stringCache[217] ?? Decode(217, 6574, 19);
    }
    public static string String218() {
      return stringCache[218] ?? Decode(218, 6593, 10);
    }
    public static string String219() {
      return stringCache[219] ?? Decode(219, 6603, 14);
    }
    public static string String220() {
      return stringCache[220] ?? Decode(220, 6617, 19);
    }
    public static string String221() {
      return stringCache[221] ?? Decode(221, 6636, 12);
    }
    public static string String222() {
      return stringCache[222] ?? Decode(222, 6648, 14);
    }
    public static string String223() {
      return stringCache[223] ?? Decode(223, 6662, 6);
    }
    public static string String224() {
      return stringCache[224] ?? Decode(224, 6668, 13);
    }
    public static string String225() {
      return stringCache[225] ?? Decode(225, 6681, 5);
    }
    public static string String226() {
      return stringCache[226] ?? Decode(226, 6686, 6);
    }
    public static string String227() {
      return stringCache[227] ?? Decode(227, 6692, 17);
    }
    public static string String228() {
      return stringCache[228] ?? Decode(228, 6709, 12);
    }
    public static string String229() {
      return stringCache[229] ?? Decode(229, 6721, 2);
    }
    public static string String230() {
      return stringCache[230] ?? Decode(230, 6723, 4);
    }
    public static string String231() {
      return stringCache[231] ?? Decode(231, 6727, 4);
    }
    public static string String232() {
      return stringCache[232] ?? Decode(232, 6731, 46);
    }
    public static string String233() {
      return stringCache[233] ?? Decode(233, 6777, 4);
    }
    public static string String234() {
      return stringCache[234] ?? Decode(234, 6781, 12);
    }
    public static string String235() {
      return stringCache[235] ?? Decode(235, 6793, 14);
    }
    public static string String236() {
      return stringCache[236] ?? Decode(236, 6807, 12);
    }
    public static string String237() {
      return stringCache[237] ?? Decode(237, 6819, 14);
    }
    public static string String238() {
      return stringCache[238] ?? Decode(238, 6833, 15);
    }
    public static string String239() {
      return stringCache[239] ?? Decode(239, 6848, 16);
    }
    public static string String240() {
      return stringCache[240] ?? Decode(240, 6864, 9);
    }
    public static string String241() {
      return stringCache[241] ?? Decode(241, 6873, 9);
    }
    public static string String242() {
      return stringCache[242] ?? Decode(242, 6882, 19);
    }
    public static string String243() {
      return stringCache[243] ?? Decode(243, 6901, 21);
    }
    public static string String244() {
      // String249 through String259 all use 17-byte spans: 6994, 7011, 7028 and so on up to 7164.
      // 7164 plus 17 gives 7181, the offset of String260.
      return stringCache[244] ?? Decode(244, 6922, 15);
    }
    public static string String245() {
      return stringCache[245] ?? Decode(245, 6937, 23);
    }
    public static string String246() {
      return stringCache[246] ?? Decode(246, 6960, 8);
    }
    public static string String247() {
      return stringCache[247] ?? Decode(247, 6968, 12);
    }
    public static string String248() {
      return stringCache[248] ?? Decode(248, 6980, 14);
    }
    public static string String249() {
      return stringCache[249] ?? Decode(249, 6994, 17);
    }
    public static string String250() {
      return stringCache[250] ?? Decode(250, 7011, 17);
    }
    public static string String251() {
      return stringCache[251] ?? Decode(251, 7028, 17);
    }
    public static string String252() {
      return stringCache[252] ?? Decode(252, 7045, 17);
    }
    public static string String253() {
      return stringCache[253] ?? Decode(253, 7062, 17);
    }
    public static string String254() {
      return stringCache[254] ?? Decode(254, 7079, 17);
    }
    public static string String255() {
      return stringCache[255] ?? Decode(255, 7096, 17);
    }
    public static string String256() {
      return stringCache[256] ?? Decode(256, 7113, 17);
    }
    public static string String257() {
      return stringCache[257] ?? Decode(257, 7130, 17);
    }
    public static string String258() {
      return stringCache[258] ?? Decode(258, 7147, 17);
    }
    public static string String259() {
      return stringCache[259] ?? Decode(259, 7164, 17);
    }
    public static string String260() {
      // 61 bytes from 7181, ending at 7241. String261 starts at 7242.
      return stringCache[260] ?? Decode(260, 7181, 61);
    }
    public static string String261() {
      return stringCache[261] ?? Decode(261, 7242, 52);
    }
    public static string String262() {
      return stringCache[262] ?? Decode(262, 7294, 5);
    }
    public static string String263() {
      return stringCache[263] ?? Decode(263, 7299, 11);
    }
    public static string String264() {
      return stringCache[264] ?? Decode(264, 7310, 10);
    }
    public static string String265() {
      return stringCache[265] ?? Decode(265, 7320, 5);
    }
    public static string String266() {
      return stringCache[266] ?? Decode(266, 7325, 7);
    }
    public static string String267() {
      return stringCache[267] ?? Decode(267, 7332, 20);
    }
    public static string String268() {
      return stringCache[268] ?? Decode(268, 7352, 21);
    }
    public static string String269() {
      return stringCache[269] ?? Decode(269, 7373, 21);
    }
    public static string String270() {
      return stringCache[270] ?? Decode(270, 7394, 27);
    }
    public static string String271() {
      return stringCache[271] ?? Decode(271, 7421, 25);
    }
    public static string String272() {
      return stringCache[272] ?? Decode(272, 7446, 19);
    }
    public static string String273() {
      return stringCache[273] ?? Decode(273, 7465, 30);
    }
    public static string String274() {
      return stringCache[274] ?? Decode(274, 7495, 23);
    }
    public static string String275() {
      return stringCache[275] ?? Decode(275, 7518, 24);
    }
    public static string String276() {
      return stringCache[276] ?? Decode(276, 7542, 25);
    }
    public static string String277() {
      return stringCache[277] ?? Decode(277, 7567, 31);
    }
    public static string String278() {
      return stringCache[278] ?? Decode(278, 7598, 28);
    }
    public static string String279() {
      return stringCache[279] ?? Decode(279, 7626, 27);
    }
    public static string String280() {
      return stringCache[280] ?? Decode(280, 7653, 27);
    }
    public static string String281() {
      return stringCache[281] ?? Decode(281, 7680, 24);
    }
    public static string String282() {
      return stringCache[282] ?? Decode(282, 7704, 23);
    }
    public static string String283() {
      return stringCache[283] ?? Decode(283, 7727, 39);
    }
    public static string String284() {
      return stringCache[284] ?? Decode(284, 7766, 25);
    }
    public static string String285() {
      return stringCache[285] ?? Decode(285, 7791, 29);
    }
    public static string String286() {
      return stringCache[286] ?? Decode(286, 7820, 24);
    }
    public static string String287() {
      return stringCache[287] ?? Decode(287, 7844, 21);
    }
    public static string String288() {
      return stringCache[288] ?? Decode(288, 7865, 3);
    }
    public static string String289() {
      return stringCache[289] ?? Decode(289, 7868, 55);
    }
    public static string String290() {
      return stringCache[290] ?? Decode(290, 7923, 36);
    }
    public static string String291() {
      return stringCache[291] ?? Decode(291, 7959, 9);
    }
    public static string String292() {
      // String292 and String293 both use 128-byte spans: 7968 to 8095 and 8096 to 8223. String294
      // follows at 8224.
      return stringCache[292] ?? Decode(292, 7968, 128);
    }
    public static string String293() {
      return stringCache[293] ?? Decode(293, 8096, 128);
    }
    public static string String294() {
      return stringCache[294] ?? Decode(294, 8224, 62);
    }
    public static string String295() {
      return stringCache[295] ?? Decode(295, 8286, 9);
    }
    public static string String296() {
      return stringCache[296] ?? Decode(296, 8295, 3);
    }
    public static string String297() {
      return stringCache[297] ?? Decode(297, 8298, 2);
    }
    public static string String298() {
      return stringCache[298] ?? Decode(298, 8300, 5);
    }
    public static string String299() {
      return stringCache[299] ?? Decode(299, 8305, 6);
    }
    public static string String300() {
      return stringCache[300] ?? Decode(300, 8311, 15);
    }
    public static string String301() {
      return stringCache[301] ?? Decode(301, 8326, 3);
    }
    public static string String302() {
      return stringCache[302] ?? Decode(302, 8329, 10);
    }
    public static string String303() {
      return stringCache[303] ?? Decode(303, 8339, 4);
    }
    public static string String304() {
      return stringCache[304] ?? Decode(304, 8343, 9);
    }
    public static string String305() {
      return stringCache[305] ?? Decode(305, 8352, 10);
    }
    public static string String306() {
      return stringCache[306] ?? Decode(306, 8362, 4);
    }
    public static string String307() {
      return stringCache[307] ?? Decode(307, 8366, 3);
    }
    public static string String308() {
      return stringCache[308] ?? Decode(308, 8369, 9);
    }
    public static string String309() {
      return stringCache[309] ?? Decode(309, 8378, 27);
    }
    public static string String310() {
      return stringCache[310] ?? Decode(310, 8405, 11);
    }
    public static string String311() {
      return stringCache[311] ?? Decode(311, 8416, 30);
    }
    public static string String312() {
      return stringCache[312] ?? Decode(312, 8446, 9);
    }
    public static string String313() {
      return stringCache[313] ?? Decode(313, 8455, 9);
    }
    public static string String314() {
      return stringCache[314] ?? Decode(314, 8464, 45);
    }
    public static string String315() {
      return stringCache[315] ?? Decode(315, 8509, 27);
    }
    public static string String316() {
      return stringCache[316] ?? Decode(316, 8536, 4);
    }
    public static string String317() {
      return stringCache[317] ?? Decode(317, 8540, 17);
    }
    public static string String318() {
      return stringCache[318] ?? Decode(318, 8557, 7);
    }
    public static string String319() {
      return stringCache[319] ?? Decode(319, 8564, 17);
    }
    public static string String320() {
      return stringCache[320] ?? Decode(320, 8581, 13);
    }
    public static string String321() {
      return stringCache[321] ?? Decode(321, 8594, 11);
    }
    public static string String322() {
      return stringCache[322] ?? Decode(322, 8605, 14);
    }
    public static string String323() {
      return stringCache[323] ?? Decode(323, 8619, 25);
    }
    public static string String324() {
      return stringCache[324] ?? Decode(324, 8644, 14);
    }
    public static string String325() {
      return stringCache[325] ?? Decode(325, 8658, 30);
    }
    public static string String326() {
      return stringCache[326] ?? Decode(326, 8688, 32);
    }
    public static string String327() {
      return stringCache[327] ?? Decode(327, 8720, 11);
    }
    public static string String328() {
      return stringCache[328] ?? Decode(328, 8731, 21);
    }
    public static string String329() {
      return stringCache[329] ?? Decode(329, 8752, 8);
    }
    public static string String330() {
      return stringCache[330] ?? Decode(330, 8760, 22);
    }
    public static string String331() {
      return stringCache[331] ?? Decode(331, 8782, 30);
    }
    public static string String332() {
      return stringCache[332] ?? Decode(332, 8812, 10);
    }
    public static string String333() {
      return stringCache[333] ?? Decode(333, 8822, 15);
    }
    public static string String334() {
      return stringCache[334] ?? Decode(334, 8837, 6);
    }
    public static string String335() {
      return stringCache[335] ?? Decode(335, 8843, 6);
    }
    public static string String336() {
      return stringCache[336] ?? Decode(336, 8849, 4);
    }
    public static string String337() {
      return stringCache[337] ?? Decode(337, 8853, 37);
    }
    public static string String338() {
      return stringCache[338] ?? Decode(338, 8890, 8);
    }
    public static string String339() {
      return stringCache[339] ?? Decode(339, 8898, 4);
    }
    public static string String340() {
      return stringCache[340] ?? Decode(340, 8902, 37);
    }
    public static string String341() {
      return stringCache[341] ?? Decode(341, 8939, 61);
    }
    public static string String342() {
      return stringCache[342] ?? Decode(342, 9000, 60);
    }
    public static string String343() {
      return stringCache[343] ?? Decode(343, 9060, 17);
    }
    public static string String344() {
      return stringCache[344] ?? Decode(344, 9077, 23);
    }
    public static string String345() {
      return stringCache[345] ?? Decode(345, 9100, 40);
    }
    public static string String346() {
      return stringCache[346] ?? Decode(346, 9140, 76);
    }
    public static string String347() {
      return stringCache[347] ?? Decode(347, 9216, 69);
    }
    public static string String348() {
      return stringCache[348] ?? Decode(348, 9285, 40);
    }
    public static string String349() {
      return stringCache[349] ?? Decode(349, 9325, 69);
    }
    public static string String350() {
      return stringCache[350] ?? Decode(350, 9394, 44);
    }
    public static string String351() {
      // 102 bytes from 9438. 9438 plus 102 gives 9540 for String352.
      return stringCache[351] ?? Decode(351, 9438, 102);
    }
    public static string String352() {
      return stringCache[352] ?? Decode(352, 9540, 28);
    }
    public static string String353() {
      return stringCache[353] ?? Decode(353, 9568, 10);
    }
    public static string String354() {
      return stringCache[354] ?? Decode(354, 9578, 16);
    }
    public static string String355() {
      return stringCache[355] ?? Decode(355, 9594, 11);
    }
    public static string String356() {
      return stringCache[356] ?? Decode(356, 9605, 4);
    }
    public static string String357() {
      return stringCache[357] ?? Decode(357, 9609, 30);
    }
    public static string String358() {
      return stringCache[358] ?? Decode(358, 9639, 11);
    }
    public static string String359() {
      // The final single-byte span, at 9650. String360 starts at 9651.
      return stringCache[359] ?? Decode(359, 9650, 1);
    }
    public static string String360() {
      return stringCache[360] ?? Decode(360, 9651, 41);
    }
    public static string String361() {
      // String361 through String363 are three 31-byte spans at 9692, 9723 and 9754. 9754 plus 31
      // gives 9785 for String364.
      return stringCache[361] ?? Decode(361, 9692, 31);
    }
    public static string String362() {
      return stringCache[362] ?? Decode(362, 9723, 31);
    }
    public static string String363() {
      return stringCache[363] ?? Decode(363, 9754, 31);
    }
    public static string String364() {
      return stringCache[364] ?? Decode(364, 9785, 26);
    }
    public static string String365() {
      return stringCache[365] ?? Decode(365, 9811, 14);
    }
    public static string String366() {
      return stringCache[366] ?? Decode(366, 9825, 22);
    }
    public static string String367() {
      return stringCache[367] ?? Decode(367, 9847, 19);
    }
    public static string String368() {
      // 2 bytes at 9866. As with every span, a partial multi-byte sequence at either end would
      // decode to replacement characters, not throw.
      return stringCache[368] ?? Decode(368, 9866, 2);
    }
    public static string String369() {
      return stringCache[369] ?? Decode(369, 9868, 4);
    }
    public static string String370() {
      return stringCache[370] ?? Decode(370, 9872, 9);
    }
    public static string String371() {
      return stringCache[371] ?? Decode(371, 9881, 6);
    }
    public static string String372() {
      return stringCache[372] ?? Decode(372, 9887, 8);
    }
    public static string String373() {
      // The last slot, 373, and the highest bytes read: 9895 plus 12 gives 9907. stringData must
      // be at least that long, and stringCache at least 374 entries, for this accessor to work.
      return stringCache[373] ?? Decode(373, 9895, 12);
    }
  }
}
