/*
 * Each static accessor returns one string from a shared table. It reads slot N of the array ake
 * and calls akf with N and two more numbers only when that slot is null. The accessors share only
 * ake and akf, need no call order, and any of them may be called first. Indices run without gaps
 * from 748 to 1115. The second argument of each akf call equals the previous call's second
 * argument plus its third, so the pairs tile consecutive start-and-length ranges from 17247 up to
 * 25159.
 */
namespace kt
{
	internal partial class qq
	{
		/// <summary>
		/// The ?? operator evaluates akf only when ake[748] is null, so a filled slot costs a
		/// single array read. If the slot stays null, every call reaches akf again, and a null from
		/// akf is passed straight back to the caller.
		/// </summary>
		public static string HK()
		{
			// The first akf argument repeats the array index, 748. Keep the two equal in every
			// accessor; otherwise the slot that is checked and the slot number passed to akf would
			// name different entries.
			return qq.ake[748] ?? qq.akf(748, 17247, 13);
		}

		/// <summary>
		/// Hk differs from HK only in letter case. C# identifiers are case-sensitive, so both names
		/// coexist and each selects its own slot, 749 here against 748. A caller that gets the case
		/// wrong compiles against the neighbouring entry, not an error.
		/// </summary>
		public static string Hk()
		{
			// Start 17260 is HK's 17247 plus HK's length 13. This entry's 5 then moves the next
			// start to 17265 in HL, the arithmetic that links every neighbouring pair below.
			return qq.ake[749] ?? qq.akf(749, 17260, 5);
		}

		public static string HL()
		{
			// HL through HN all pass a length of 12, so their starts climb in steps of exactly 12:
			// 17265, 17277, 17289, 17301, 17313. The run ends at 17325, which is where Hn begins.
			return qq.ake[750] ?? qq.akf(750, 17265, 12);
		}

		public static string Hl()
		{
			return qq.ake[751] ?? qq.akf(751, 17277, 12);
		}

		public static string HM()
		{
			return qq.ake[752] ?? qq.akf(752, 17289, 12);
		}

		public static string Hm()
		{
			return qq.ake[753] ?? qq.akf(753, 17301, 12);
		}

		public static string HN()
		{
			return qq.ake[754] ?? qq.akf(754, 17313, 12);
		}

		public static string Hn()
		{
			// Lengths rise to 13 for Hn, HO, Ho and HP, giving starts 17325, 17338, 17351 and
			// 17364. The last of these plus 13 is 17377, the start of Hp.
			return qq.ake[755] ?? qq.akf(755, 17325, 13);
		}

		public static string HO()
		{
			return qq.ake[756] ?? qq.akf(756, 17338, 13);
		}

		public static string Ho()
		{
			return qq.ake[757] ?? qq.akf(757, 17351, 13);
		}

		public static string HP()
		{
			return qq.ake[758] ?? qq.akf(758, 17364, 13);
		}

		public static string Hp()
		{
			// Five accessors of length 11 follow, Hp to Hr, with starts 17377, 17388, 17399, 17410
			// and 17421. They hand 17432 on to HS.
			return qq.ake[759] ?? qq.akf(759, 17377, 11);
		}

		public static string HQ()
		{
			return qq.ake[760] ?? qq.akf(760, 17388, 11);
		}

		public static string Hq()
		{
			return qq.ake[761] ?? qq.akf(761, 17399, 11);
		}

		public static string HR()
		{
			return qq.ake[762] ?? qq.akf(762, 17410, 11);
		}

		public static string Hr()
		{
			return qq.ake[763] ?? qq.akf(763, 17421, 11);
		}

		public static string HS()
		{
			// HS and Hs each pass 10, so 17432 + 10 = 17442 and 17442 + 10 = 17452, the start HT
			// uses with its own length of 15.
			return qq.ake[764] ?? qq.akf(764, 17432, 10);
		}

		public static string Hs()
		{
			return qq.ake[765] ?? qq.akf(765, 17442, 10);
		}

		public static string HT()
		{
			// HT's range covers 17452 up to 17467, where Ht begins. Changing any third argument
			// without shifting every later second argument by the same amount would break this
			// running sum.
			return qq.ake[766] ?? qq.akf(766, 17452, 15);
		}

		public static string Ht()
		{
			return qq.ake[767] ?? qq.akf(767, 17467, 13);
		}

		public static string HU()
		{
			return qq.ake[768] ?? qq.akf(768, 17480, 13);
		}

		public static string Hu()
		{
			// Hu, HV, Hv and HW pass 16 each: 17493, 17509, 17525, 17541. Hw then starts at 17557
			// with a shorter length of 10.
			return qq.ake[769] ?? qq.akf(769, 17493, 16);
		}

		public static string HV()
		{
			return qq.ake[770] ?? qq.akf(770, 17509, 16);
		}

		public static string Hv()
		{
			return qq.ake[771] ?? qq.akf(771, 17525, 16);
		}

		public static string HW()
		{
			return qq.ake[772] ?? qq.akf(772, 17541, 16);
		}

		public static string Hw()
		{
			return qq.ake[773] ?? qq.akf(773, 17557, 10);
		}

		public static string HX()
		{
			return qq.ake[774] ?? qq.akf(774, 17567, 12);
		}

		public static string Hx()
		{
			// Hx, HY and Hy share length 18, stepping 17579 to 17597 to 17615, so HZ begins at
			// 17633.
			return qq.ake[775] ?? qq.akf(775, 17579, 18);
		}

		public static string HY()
		{
			return qq.ake[776] ?? qq.akf(776, 17597, 18);
		}

		public static string Hy()
		{
			return qq.ake[777] ?? qq.akf(777, 17615, 18);
		}

		public static string HZ()
		{
			return qq.ake[778] ?? qq.akf(778, 17633, 14);
		}

		public static string Hz()
		{
			return qq.ake[779] ?? qq.akf(779, 17647, 14);
		}

		/// <summary>
		/// The prefix turns from H to h here, yet the index simply continues at 780 after Hz's 779.
		/// Each letter prefix covers 52 names, upper- and lower-case second letters A to Z, except
		/// the first block, which starts at K.
		/// </summary>
		public static string hA()
		{
			return qq.ake[780] ?? qq.akf(780, 17661, 14);
		}

		public static string ha()
		{
			// ha, hB and hb pass 20 each, from 17675 to 17695 to 17715. hC then takes a length of
			// 24, reaching 17759.
			return qq.ake[781] ?? qq.akf(781, 17675, 20);
		}

		public static string hB()
		{
			return qq.ake[782] ?? qq.akf(782, 17695, 20);
		}

		public static string hb()
		{
			return qq.ake[783] ?? qq.akf(783, 17715, 20);
		}

		public static string hC()
		{
			return qq.ake[784] ?? qq.akf(784, 17735, 24);
		}

		public static string hc()
		{
			return qq.ake[785] ?? qq.akf(785, 17759, 13);
		}

		public static string hD()
		{
			return qq.ake[786] ?? qq.akf(786, 17772, 13);
		}

		public static string hd()
		{
			return qq.ake[787] ?? qq.akf(787, 17785, 15);
		}

		public static string hE()
		{
			return qq.ake[788] ?? qq.akf(788, 17800, 15);
		}

		public static string he()
		{
			// With a length of 29, he spans 17815 to 17844, one of the longer entries so far. hF
			// picks up exactly at 17844.
			return qq.ake[789] ?? qq.akf(789, 17815, 29);
		}

		public static string hF()
		{
			return qq.ake[790] ?? qq.akf(790, 17844, 11);
		}

		public static string hf()
		{
			return qq.ake[791] ?? qq.akf(791, 17855, 19);
		}

		public static string hG()
		{
			return qq.ake[792] ?? qq.akf(792, 17874, 19);
		}

		public static string hg()
		{
			// hg is a short entry of 7, covering 17893 to 17900. Length varies freely from entry
			// to entry; only the start-equals-previous-end rule is kept.
			return qq.ake[793] ?? qq.akf(793, 17893, 7);
		}

		public static string hH()
		{
			return qq.ake[794] ?? qq.akf(794, 17900, 16);
		}

		public static string hh()
		{
			return qq.ake[795] ?? qq.akf(795, 17916, 12);
		}

		public static string hI()
		{
			// hI passes 6 from 17928, so hi starts at 17934. Three entries of length 15 then take
			// the running start to 17979.
			return qq.ake[796] ?? qq.akf(796, 17928, 6);
		}

		public static string hi()
		{
			return qq.ake[797] ?? qq.akf(797, 17934, 15);
		}

		public static string hJ()
		{
			return qq.ake[798] ?? qq.akf(798, 17949, 15);
		}

		public static string hj()
		{
			return qq.ake[799] ?? qq.akf(799, 17964, 15);
		}

		public static string hK()
		{
			return qq.ake[800] ?? qq.akf(800, 17979, 14);
		}

		public static string hk()
		{
			return qq.ake[801] ?? qq.akf(801, 17993, 18);
		}

		public static string hL()
		{
			return qq.ake[802] ?? qq.akf(802, 18011, 18);
		}

		public static string hl()
		{
			return qq.ake[803] ?? qq.akf(803, 18029, 18);
		}

		public static string hM()
		{
			// hM passes 21 and hm passes 22, so the start climbs 18047, 18068, 18090. Adjacent
			// entries need not share a length.
			return qq.ake[804] ?? qq.akf(804, 18047, 21);
		}

		public static string hm()
		{
			return qq.ake[805] ?? qq.akf(805, 18068, 22);
		}

		public static string hN()
		{
			return qq.ake[806] ?? qq.akf(806, 18090, 17);
		}

		public static string hn()
		{
			return qq.ake[807] ?? qq.akf(807, 18107, 17);
		}

		public static string hO()
		{
			return qq.ake[808] ?? qq.akf(808, 18124, 17);
		}

		public static string ho()
		{
			return qq.ake[809] ?? qq.akf(809, 18141, 19);
		}

		public static string hP()
		{
			return qq.ake[810] ?? qq.akf(810, 18160, 19);
		}

		public static string hp()
		{
			return qq.ake[811] ?? qq.akf(811, 18179, 13);
		}

		public static string hQ()
		{
			return qq.ake[812] ?? qq.akf(812, 18192, 29);
		}

		public static string hq()
		{
			// hq's 68 is the first long entry here: 18221 + 68 = 18289, where hR starts. Longer
			// lengths change nothing in how the accessor resolves its slot.
			return qq.ake[813] ?? qq.akf(813, 18221, 68);
		}

		public static string hR()
		{
			return qq.ake[814] ?? qq.akf(814, 18289, 12);
		}

		public static string hr()
		{
			return qq.ake[815] ?? qq.akf(815, 18301, 9);
		}

		public static string hS()
		{
			// hS passes 60 from 18310 and ends at 18370, where hs begins with a length of only 7.
			return qq.ake[816] ?? qq.akf(816, 18310, 60);
		}

		public static string hs()
		{
			return qq.ake[817] ?? qq.akf(817, 18370, 7);
		}

		public static string hT()
		{
			return qq.ake[818] ?? qq.akf(818, 18377, 19);
		}

		public static string ht()
		{
			return qq.ake[819] ?? qq.akf(819, 18396, 16);
		}

		public static string hU()
		{
			return qq.ake[820] ?? qq.akf(820, 18412, 16);
		}

		public static string hu()
		{
			return qq.ake[821] ?? qq.akf(821, 18428, 17);
		}

		public static string hV()
		{
			return qq.ake[822] ?? qq.akf(822, 18445, 10);
		}

		public static string hv()
		{
			return qq.ake[823] ?? qq.akf(823, 18455, 13);
		}

		public static string hW()
		{
			return qq.ake[824] ?? qq.akf(824, 18468, 13);
		}

		public static string hw()
		{
			return qq.ake[825] ?? qq.akf(825, 18481, 13);
		}

		public static string hX()
		{
			return qq.ake[826] ?? qq.akf(826, 18494, 13);
		}

		public static string hx()
		{
			return qq.ake[827] ?? qq.akf(827, 18507, 15);
		}

		public static string hY()
		{
			return qq.ake[828] ?? qq.akf(828, 18522, 15);
		}

		public static string hy()
		{
			return qq.ake[829] ?? qq.akf(829, 18537, 14);
		}

		public static string hZ()
		{
			return qq.ake[830] ?? qq.akf(830, 18551, 11);
		}

		public static string hz()
		{
			return qq.ake[831] ?? qq.akf(831, 18562, 21);
		}

		public static string IA()
		{
			return qq.ake[832] ?? qq.akf(832, 18583, 18);
		}

		public static string Ia()
		{
			return qq.ake[833] ?? qq.akf(833, 18601, 22);
		}

		public static string IB()
		{
			return qq.ake[834] ?? qq.akf(834, 18623, 22);
		}

		public static string Ib()
		{
			return qq.ake[835] ?? qq.akf(835, 18645, 6);
		}

		public static string IC()
		{
			return qq.ake[836] ?? qq.akf(836, 18651, 13);
		}

		public static string Ic()
		{
			return qq.ake[837] ?? qq.akf(837, 18664, 10);
		}

		public static string ID()
		{
			// ID, Id and IE pass 6, 4 and 6, giving starts 18674, 18680, 18684 and 18690. Short
			// entries obey the same sum as long ones.
			return qq.ake[838] ?? qq.akf(838, 18674, 6);
		}

		public static string Id()
		{
			return qq.ake[839] ?? qq.akf(839, 18680, 4);
		}

		public static string IE()
		{
			return qq.ake[840] ?? qq.akf(840, 18684, 6);
		}

		public static string Ie()
		{
			return qq.ake[841] ?? qq.akf(841, 18690, 11);
		}

		public static string IF()
		{
			return qq.ake[842] ?? qq.akf(842, 18701, 7);
		}

		public static string If()
		{
			// If passes 4 from 18708, so IG starts at 18712.
			return qq.ake[843] ?? qq.akf(843, 18708, 4);
		}

		public static string IG()
		{
			return qq.ake[844] ?? qq.akf(844, 18712, 8);
		}

		public static string Ig()
		{
			return qq.ake[845] ?? qq.akf(845, 18720, 11);
		}

		public static string IH()
		{
			return qq.ake[846] ?? qq.akf(846, 18731, 10);
		}

		public static string Ih()
		{
			return qq.ake[847] ?? qq.akf(847, 18741, 15);
		}

		public static string II()
		{
			return qq.ake[848] ?? qq.akf(848, 18756, 15);
		}

		public static string Ii()
		{
			return qq.ake[849] ?? qq.akf(849, 18771, 12);
		}

		public static string IJ()
		{
			return qq.ake[850] ?? qq.akf(850, 18783, 20);
		}

		public static string Ij()
		{
			return qq.ake[851] ?? qq.akf(851, 18803, 14);
		}

		public static string IK()
		{
			return qq.ake[852] ?? qq.akf(852, 18817, 14);
		}

		public static string Ik()
		{
			return qq.ake[853] ?? qq.akf(853, 18831, 11);
		}

		public static string IL()
		{
			return qq.ake[854] ?? qq.akf(854, 18842, 19);
		}

		public static string Il()
		{
			return qq.ake[855] ?? qq.akf(855, 18861, 19);
		}

		public static string IM()
		{
			return qq.ake[856] ?? qq.akf(856, 18880, 17);
		}

		public static string Im()
		{
			return qq.ake[857] ?? qq.akf(857, 18897, 16);
		}

		public static string IN()
		{
			return qq.ake[858] ?? qq.akf(858, 18913, 15);
		}

		public static string In()
		{
			return qq.ake[859] ?? qq.akf(859, 18928, 14);
		}

		public static string IO()
		{
			return qq.ake[860] ?? qq.akf(860, 18942, 8);
		}

		public static string Io()
		{
			return qq.ake[861] ?? qq.akf(861, 18950, 24);
		}

		public static string IP()
		{
			return qq.ake[862] ?? qq.akf(862, 18974, 25);
		}

		public static string Ip()
		{
			return qq.ake[863] ?? qq.akf(863, 18999, 18);
		}

		public static string IQ()
		{
			return qq.ake[864] ?? qq.akf(864, 19017, 14);
		}

		public static string Iq()
		{
			return qq.ake[865] ?? qq.akf(865, 19031, 9);
		}

		public static string IR()
		{
			// IR's 33 runs from 19040 to 19073. Ir then passes only 5, so IS starts at 19078.
			return qq.ake[866] ?? qq.akf(866, 19040, 33);
		}

		public static string Ir()
		{
			return qq.ake[867] ?? qq.akf(867, 19073, 5);
		}

		public static string IS()
		{
			return qq.ake[868] ?? qq.akf(868, 19078, 11);
		}

		public static string Is()
		{
			return qq.ake[869] ?? qq.akf(869, 19089, 19);
		}

		public static string IT()
		{
			return qq.ake[870] ?? qq.akf(870, 19108, 19);
		}

		public static string It()
		{
			return qq.ake[871] ?? qq.akf(871, 19127, 18);
		}

		public static string IU()
		{
			return qq.ake[872] ?? qq.akf(872, 19145, 17);
		}

		public static string Iu()
		{
			return qq.ake[873] ?? qq.akf(873, 19162, 14);
		}

		public static string IV()
		{
			return qq.ake[874] ?? qq.akf(874, 19176, 19);
		}

		public static string Iv()
		{
			return qq.ake[875] ?? qq.akf(875, 19195, 21);
		}

		public static string IW()
		{
			return qq.ake[876] ?? qq.akf(876, 19216, 16);
		}

		public static string Iw()
		{
			return qq.ake[877] ?? qq.akf(877, 19232, 23);
		}

		public static string IX()
		{
			return qq.ake[878] ?? qq.akf(878, 19255, 27);
		}

		public static string Ix()
		{
			return qq.ake[879] ?? qq.akf(879, 19282, 18);
		}

		public static string IY()
		{
			return qq.ake[880] ?? qq.akf(880, 19300, 16);
		}

		public static string Iy()
		{
			return qq.ake[881] ?? qq.akf(881, 19316, 18);
		}

		public static string IZ()
		{
			return qq.ake[882] ?? qq.akf(882, 19334, 21);
		}

		public static string Iz()
		{
			return qq.ake[883] ?? qq.akf(883, 19355, 23);
		}

		/// <summary>
		/// Lower-case prefix i begins at index 884, 52 slots after IA's 832. This matches the size
		/// of each full letter block.
		/// </summary>
		public static string iA()
		{
			return qq.ake[884] ?? qq.akf(884, 19378, 27);
		}

		public static string ia()
		{
			// ia passes 35: 19405 + 35 = 19440, the start iB uses.
			return qq.ake[885] ?? qq.akf(885, 19405, 35);
		}

		public static string iB()
		{
			return qq.ake[886] ?? qq.akf(886, 19440, 21);
		}

		public static string ib()
		{
			return qq.ake[887] ?? qq.akf(887, 19461, 15);
		}

		public static string iC()
		{
			return qq.ake[888] ?? qq.akf(888, 19476, 26);
		}

		public static string ic()
		{
			return qq.ake[889] ?? qq.akf(889, 19502, 15);
		}

		public static string iD()
		{
			return qq.ake[890] ?? qq.akf(890, 19517, 19);
		}

		public static string id()
		{
			return qq.ake[891] ?? qq.akf(891, 19536, 22);
		}

		public static string iE()
		{
			return qq.ake[892] ?? qq.akf(892, 19558, 15);
		}

		public static string ie()
		{
			return qq.ake[893] ?? qq.akf(893, 19573, 20);
		}

		public static string iF()
		{
			return qq.ake[894] ?? qq.akf(894, 19593, 27);
		}

		/// <summary>
		/// The @ prefix lets the keyword if serve as a method name. Callers must write qq.@if(),
		/// and the method still returns slot 895.
		/// </summary>
		public static string @if()
		{
			return qq.ake[895] ?? qq.akf(895, 19620, 22);
		}

		public static string iG()
		{
			return qq.ake[896] ?? qq.akf(896, 19642, 20);
		}

		public static string ig()
		{
			return qq.ake[897] ?? qq.akf(897, 19662, 21);
		}

		public static string iH()
		{
			return qq.ake[898] ?? qq.akf(898, 19683, 24);
		}

		public static string ih()
		{
			return qq.ake[899] ?? qq.akf(899, 19707, 17);
		}

		public static string iI()
		{
			return qq.ake[900] ?? qq.akf(900, 19724, 22);
		}

		public static string ii()
		{
			return qq.ake[901] ?? qq.akf(901, 19746, 20);
		}

		public static string iJ()
		{
			return qq.ake[902] ?? qq.akf(902, 19766, 29);
		}

		public static string ij()
		{
			return qq.ake[903] ?? qq.akf(903, 19795, 27);
		}

		public static string iK()
		{
			return qq.ake[904] ?? qq.akf(904, 19822, 26);
		}

		public static string ik()
		{
			return qq.ake[905] ?? qq.akf(905, 19848, 25);
		}

		public static string iL()
		{
			return qq.ake[906] ?? qq.akf(906, 19873, 24);
		}

		public static string il()
		{
			return qq.ake[907] ?? qq.akf(907, 19897, 22);
		}

		public static string iM()
		{
			return qq.ake[908] ?? qq.akf(908, 19919, 24);
		}

		public static string im()
		{
			return qq.ake[909] ?? qq.akf(909, 19943, 20);
		}

		public static string iN()
		{
			return qq.ake[910] ?? qq.akf(910, 19963, 21);
		}

		public static string @in()
		{
			return qq.ake[911] ?? qq.akf(911, 19984, 19);
		}

		public static string iO()
		{
			return qq.ake[912] ?? qq.akf(912, 20003, 20);
		}

		public static string io()
		{
			return qq.ake[913] ?? qq.akf(913, 20023, 24);
		}

		public static string iP()
		{
			// iP's length of 40 takes the start from 20047 to 20087, where ip begins.
			return qq.ake[914] ?? qq.akf(914, 20047, 40);
		}

		public static string ip()
		{
			return qq.ake[915] ?? qq.akf(915, 20087, 25);
		}

		public static string iQ()
		{
			return qq.ake[916] ?? qq.akf(916, 20112, 25);
		}

		public static string iq()
		{
			return qq.ake[917] ?? qq.akf(917, 20137, 14);
		}

		public static string iR()
		{
			return qq.ake[918] ?? qq.akf(918, 20151, 13);
		}

		public static string ir()
		{
			return qq.ake[919] ?? qq.akf(919, 20164, 24);
		}

		public static string iS()
		{
			return qq.ake[920] ?? qq.akf(920, 20188, 26);
		}

		public static string @is()
		{
			return qq.ake[921] ?? qq.akf(921, 20214, 30);
		}

		public static string iT()
		{
			return qq.ake[922] ?? qq.akf(922, 20244, 14);
		}

		public static string it()
		{
			return qq.ake[923] ?? qq.akf(923, 20258, 21);
		}

		public static string iU()
		{
			return qq.ake[924] ?? qq.akf(924, 20279, 19);
		}

		public static string iu()
		{
			return qq.ake[925] ?? qq.akf(925, 20298, 29);
		}

		public static string iV()
		{
			return qq.ake[926] ?? qq.akf(926, 20327, 16);
		}

		public static string iv()
		{
			return qq.ake[927] ?? qq.akf(927, 20343, 20);
		}

		public static string iW()
		{
			return qq.ake[928] ?? qq.akf(928, 20363, 28);
		}

		public static string iw()
		{
			return qq.ake[929] ?? qq.akf(929, 20391, 30);
		}

		public static string iX()
		{
			return qq.ake[930] ?? qq.akf(930, 20421, 31);
		}

		public static string ix()
		{
			return qq.ake[931] ?? qq.akf(931, 20452, 11);
		}

		public static string iY()
		{
			return qq.ake[932] ?? qq.akf(932, 20463, 15);
		}

		public static string iy()
		{
			return qq.ake[933] ?? qq.akf(933, 20478, 22);
		}

		public static string iZ()
		{
			return qq.ake[934] ?? qq.akf(934, 20500, 24);
		}

		public static string iz()
		{
			return qq.ake[935] ?? qq.akf(935, 20524, 30);
		}

		/// <summary>
		/// Prefix J begins at index 936, 52 after iA's 884. 20554 is iz's 20524 plus 30.
		/// </summary>
		public static string JA()
		{
			return qq.ake[936] ?? qq.akf(936, 20554, 24);
		}

		public static string Ja()
		{
			return qq.ake[937] ?? qq.akf(937, 20578, 18);
		}

		public static string JB()
		{
			return qq.ake[938] ?? qq.akf(938, 20596, 29);
		}

		public static string Jb()
		{
			return qq.ake[939] ?? qq.akf(939, 20625, 18);
		}

		public static string JC()
		{
			return qq.ake[940] ?? qq.akf(940, 20643, 20);
		}

		public static string Jc()
		{
			return qq.ake[941] ?? qq.akf(941, 20663, 22);
		}

		public static string JD()
		{
			return qq.ake[942] ?? qq.akf(942, 20685, 25);
		}

		public static string Jd()
		{
			return qq.ake[943] ?? qq.akf(943, 20710, 18);
		}

		public static string JE()
		{
			return qq.ake[944] ?? qq.akf(944, 20728, 23);
		}

		public static string Je()
		{
			return qq.ake[945] ?? qq.akf(945, 20751, 30);
		}

		public static string JF()
		{
			return qq.ake[946] ?? qq.akf(946, 20781, 20);
		}

		public static string Jf()
		{
			return qq.ake[947] ?? qq.akf(947, 20801, 27);
		}

		public static string JG()
		{
			return qq.ake[948] ?? qq.akf(948, 20828, 28);
		}

		public static string Jg()
		{
			return qq.ake[949] ?? qq.akf(949, 20856, 24);
		}

		public static string JH()
		{
			// JH passes 37, moving from 20880 to 20917.
			return qq.ake[950] ?? qq.akf(950, 20880, 37);
		}

		public static string Jh()
		{
			return qq.ake[951] ?? qq.akf(951, 20917, 28);
		}

		public static string JI()
		{
			return qq.ake[952] ?? qq.akf(952, 20945, 28);
		}

		public static string Ji()
		{
			return qq.ake[953] ?? qq.akf(953, 20973, 26);
		}

		public static string JJ()
		{
			return qq.ake[954] ?? qq.akf(954, 20999, 22);
		}

		public static string Jj()
		{
			return qq.ake[955] ?? qq.akf(955, 21021, 20);
		}

		public static string JK()
		{
			return qq.ake[956] ?? qq.akf(956, 21041, 29);
		}

		public static string Jk()
		{
			return qq.ake[957] ?? qq.akf(957, 21070, 18);
		}

		public static string JL()
		{
			// JL passes a length of 1, so Jl starts just one unit later, 21088 + 1 = 21089. The
			// table allows single-unit entries.
			return qq.ake[958] ?? qq.akf(958, 21088, 1);
		}

		public static string Jl()
		{
			return qq.ake[959] ?? qq.akf(959, 21089, 27);
		}

		public static string JM()
		{
			return qq.ake[960] ?? qq.akf(960, 21116, 19);
		}

		public static string Jm()
		{
			return qq.ake[961] ?? qq.akf(961, 21135, 31);
		}

		public static string JN()
		{
			return qq.ake[962] ?? qq.akf(962, 21166, 18);
		}

		public static string Jn()
		{
			return qq.ake[963] ?? qq.akf(963, 21184, 5);
		}

		public static string JO()
		{
			return qq.ake[964] ?? qq.akf(964, 21189, 27);
		}

		public static string Jo()
		{
			return qq.ake[965] ?? qq.akf(965, 21216, 7);
		}

		public static string JP()
		{
			// JP passes 3 from 21223, so Jp starts at 21226.
			return qq.ake[966] ?? qq.akf(966, 21223, 3);
		}

		public static string Jp()
		{
			return qq.ake[967] ?? qq.akf(967, 21226, 24);
		}

		public static string JQ()
		{
			return qq.ake[968] ?? qq.akf(968, 21250, 29);
		}

		public static string Jq()
		{
			return qq.ake[969] ?? qq.akf(969, 21279, 30);
		}

		public static string JR()
		{
			// JR's 152 is the largest third argument in this part, spanning 21309 to 21461 where
			// Jr begins. Nothing in the accessor changes with length; only akf sees the larger
			// value.
			return qq.ake[970] ?? qq.akf(970, 21309, 152);
		}

		public static string Jr()
		{
			return qq.ake[971] ?? qq.akf(971, 21461, 11);
		}

		public static string JS()
		{
			return qq.ake[972] ?? qq.akf(972, 21472, 16);
		}

		public static string Js()
		{
			// Js through Ju pass 41, 46, 48, 45 and 47 in turn. The starts go 21488, 21529, 21575,
			// 21623, 21668, then 21715 for JV.
			return qq.ake[973] ?? qq.akf(973, 21488, 41);
		}

		public static string JT()
		{
			return qq.ake[974] ?? qq.akf(974, 21529, 46);
		}

		public static string Jt()
		{
			return qq.ake[975] ?? qq.akf(975, 21575, 48);
		}

		public static string JU()
		{
			return qq.ake[976] ?? qq.akf(976, 21623, 45);
		}

		public static string Ju()
		{
			return qq.ake[977] ?? qq.akf(977, 21668, 47);
		}

		public static string JV()
		{
			return qq.ake[978] ?? qq.akf(978, 21715, 16);
		}

		public static string Jv()
		{
			// Jv, JW and Jw pass 4, 6 and 4, stepping 21731, 21735, 21741, then 21745 for JX.
			return qq.ake[979] ?? qq.akf(979, 21731, 4);
		}

		public static string JW()
		{
			return qq.ake[980] ?? qq.akf(980, 21735, 6);
		}

		public static string Jw()
		{
			return qq.ake[981] ?? qq.akf(981, 21741, 4);
		}

		public static string JX()
		{
			return qq.ake[982] ?? qq.akf(982, 21745, 29);
		}

		public static string Jx()
		{
			return qq.ake[983] ?? qq.akf(983, 21774, 29);
		}

		public static string JY()
		{
			return qq.ake[984] ?? qq.akf(984, 21803, 32);
		}

		public static string Jy()
		{
			return qq.ake[985] ?? qq.akf(985, 21835, 25);
		}

		public static string JZ()
		{
			return qq.ake[986] ?? qq.akf(986, 21860, 24);
		}

		public static string Jz()
		{
			return qq.ake[987] ?? qq.akf(987, 21884, 27);
		}

		/// <summary>
		/// Prefix j begins at index 988. 21911 is Jz's 21884 plus 27.
		/// </summary>
		public static string jA()
		{
			return qq.ake[988] ?? qq.akf(988, 21911, 13);
		}

		public static string ja()
		{
			// ja and jB pass 2 each: 21924, then 21926. jb then passes 66 from 21928, ending at
			// 21994.
			return qq.ake[989] ?? qq.akf(989, 21924, 2);
		}

		public static string jB()
		{
			return qq.ake[990] ?? qq.akf(990, 21926, 2);
		}

		public static string jb()
		{
			return qq.ake[991] ?? qq.akf(991, 21928, 66);
		}

		public static string jC()
		{
			return qq.ake[992] ?? qq.akf(992, 21994, 7);
		}

		public static string jc()
		{
			return qq.ake[993] ?? qq.akf(993, 22001, 33);
		}

		public static string jD()
		{
			return qq.ake[994] ?? qq.akf(994, 22034, 10);
		}

		public static string jd()
		{
			return qq.ake[995] ?? qq.akf(995, 22044, 22);
		}

		public static string jE()
		{
			return qq.ake[996] ?? qq.akf(996, 22066, 22);
		}

		public static string je()
		{
			return qq.ake[997] ?? qq.akf(997, 22088, 23);
		}

		public static string jF()
		{
			return qq.ake[998] ?? qq.akf(998, 22111, 25);
		}

		public static string jf()
		{
			return qq.ake[999] ?? qq.akf(999, 22136, 61);
		}

		public static string jG()
		{
			// The index reaches four digits at 1000 with no change in form. jG's 60 runs 22197 to
			// 22257.
			return qq.ake[1000] ?? qq.akf(1000, 22197, 60);
		}

		public static string jg()
		{
			return qq.ake[1001] ?? qq.akf(1001, 22257, 67);
		}

		public static string jH()
		{
			return qq.ake[1002] ?? qq.akf(1002, 22324, 15);
		}

		public static string jh()
		{
			return qq.ake[1003] ?? qq.akf(1003, 22339, 16);
		}

		public static string jI()
		{
			return qq.ake[1004] ?? qq.akf(1004, 22355, 14);
		}

		public static string ji()
		{
			return qq.ake[1005] ?? qq.akf(1005, 22369, 3);
		}

		public static string jJ()
		{
			return qq.ake[1006] ?? qq.akf(1006, 22372, 27);
		}

		public static string jj()
		{
			// jj and jK each pass 1, at 22399 and 22400, so jk starts at 22401.
			return qq.ake[1007] ?? qq.akf(1007, 22399, 1);
		}

		public static string jK()
		{
			return qq.ake[1008] ?? qq.akf(1008, 22400, 1);
		}

		public static string jk()
		{
			return qq.ake[1009] ?? qq.akf(1009, 22401, 40);
		}

		public static string jL()
		{
			return qq.ake[1010] ?? qq.akf(1010, 22441, 45);
		}

		public static string jl()
		{
			return qq.ake[1011] ?? qq.akf(1011, 22486, 22);
		}

		public static string jM()
		{
			return qq.ake[1012] ?? qq.akf(1012, 22508, 14);
		}

		public static string jm()
		{
			return qq.ake[1013] ?? qq.akf(1013, 22522, 11);
		}

		public static string jN()
		{
			return qq.ake[1014] ?? qq.akf(1014, 22533, 17);
		}

		public static string jn()
		{
			return qq.ake[1015] ?? qq.akf(1015, 22550, 33);
		}

		public static string jO()
		{
			return qq.ake[1016] ?? qq.akf(1016, 22583, 35);
		}

		public static string jo()
		{
			// jo is another entry of length 1, at 22618, with jP following at 22619.
			return qq.ake[1017] ?? qq.akf(1017, 22618, 1);
		}

		public static string jP()
		{
			return qq.ake[1018] ?? qq.akf(1018, 22619, 18);
		}

		public static string jp()
		{
			return qq.ake[1019] ?? qq.akf(1019, 22637, 29);
		}

		public static string jQ()
		{
			return qq.ake[1020] ?? qq.akf(1020, 22666, 13);
		}

		public static string jq()
		{
			return qq.ake[1021] ?? qq.akf(1021, 22679, 14);
		}

		public static string jR()
		{
			return qq.ake[1022] ?? qq.akf(1022, 22693, 10);
		}

		public static string jr()
		{
			return qq.ake[1023] ?? qq.akf(1023, 22703, 7);
		}

		public static string jS()
		{
			return qq.ake[1024] ?? qq.akf(1024, 22710, 14);
		}

		public static string js()
		{
			return qq.ake[1025] ?? qq.akf(1025, 22724, 10);
		}

		public static string jT()
		{
			return qq.ake[1026] ?? qq.akf(1026, 22734, 21);
		}

		public static string jt()
		{
			return qq.ake[1027] ?? qq.akf(1027, 22755, 13);
		}

		public static string jU()
		{
			return qq.ake[1028] ?? qq.akf(1028, 22768, 15);
		}

		public static string ju()
		{
			return qq.ake[1029] ?? qq.akf(1029, 22783, 7);
		}

		public static string jV()
		{
			return qq.ake[1030] ?? qq.akf(1030, 22790, 28);
		}

		public static string jv()
		{
			return qq.ake[1031] ?? qq.akf(1031, 22818, 8);
		}

		public static string jW()
		{
			return qq.ake[1032] ?? qq.akf(1032, 22826, 17);
		}

		public static string jw()
		{
			// jw, jX and jx each pass 3, at 22843, 22846 and 22849. jY therefore starts at 22852.
			return qq.ake[1033] ?? qq.akf(1033, 22843, 3);
		}

		public static string jX()
		{
			return qq.ake[1034] ?? qq.akf(1034, 22846, 3);
		}

		public static string jx()
		{
			return qq.ake[1035] ?? qq.akf(1035, 22849, 3);
		}

		public static string jY()
		{
			return qq.ake[1036] ?? qq.akf(1036, 22852, 21);
		}

		public static string jy()
		{
			return qq.ake[1037] ?? qq.akf(1037, 22873, 25);
		}

		public static string jZ()
		{
			return qq.ake[1038] ?? qq.akf(1038, 22898, 20);
		}

		public static string jz()
		{
			// jz starts a cluster of long entries: 54, 60, 55, 54, 67 and 53 move the start from
			// 22918 through 22972, 23032, 23087, 23141 and 23208 to 23261.
			return qq.ake[1039] ?? qq.akf(1039, 22918, 54);
		}

		/// <summary>
		/// Prefix K begins at index 1040, keeping the 52-slot block size.
		/// </summary>
		public static string KA()
		{
			return qq.ake[1040] ?? qq.akf(1040, 22972, 60);
		}

		public static string Ka()
		{
			return qq.ake[1041] ?? qq.akf(1041, 23032, 55);
		}

		public static string KB()
		{
			return qq.ake[1042] ?? qq.akf(1042, 23087, 54);
		}

		public static string Kb()
		{
			return qq.ake[1043] ?? qq.akf(1043, 23141, 67);
		}

		public static string KC()
		{
			return qq.ake[1044] ?? qq.akf(1044, 23208, 53);
		}

		public static string Kc()
		{
			return qq.ake[1045] ?? qq.akf(1045, 23261, 19);
		}

		public static string KD()
		{
			return qq.ake[1046] ?? qq.akf(1046, 23280, 44);
		}

		public static string Kd()
		{
			return qq.ake[1047] ?? qq.akf(1047, 23324, 15);
		}

		public static string KE()
		{
			return qq.ake[1048] ?? qq.akf(1048, 23339, 22);
		}

		public static string Ke()
		{
			// Ke, KF and Kf pass 62, 68 and 71, reaching 23423, 23491 and 23562. KG and Kg pass 56
			// each, ending at 23674.
			return qq.ake[1049] ?? qq.akf(1049, 23361, 62);
		}

		public static string KF()
		{
			return qq.ake[1050] ?? qq.akf(1050, 23423, 68);
		}

		public static string Kf()
		{
			return qq.ake[1051] ?? qq.akf(1051, 23491, 71);
		}

		public static string KG()
		{
			return qq.ake[1052] ?? qq.akf(1052, 23562, 56);
		}

		public static string Kg()
		{
			return qq.ake[1053] ?? qq.akf(1053, 23618, 56);
		}

		public static string KH()
		{
			return qq.ake[1054] ?? qq.akf(1054, 23674, 42);
		}

		public static string Kh()
		{
			return qq.ake[1055] ?? qq.akf(1055, 23716, 33);
		}

		public static string KI()
		{
			return qq.ake[1056] ?? qq.akf(1056, 23749, 39);
		}

		public static string Ki()
		{
			return qq.ake[1057] ?? qq.akf(1057, 23788, 17);
		}

		public static string KJ()
		{
			return qq.ake[1058] ?? qq.akf(1058, 23805, 12);
		}

		public static string Kj()
		{
			return qq.ake[1059] ?? qq.akf(1059, 23817, 39);
		}

		public static string KK()
		{
			return qq.ake[1060] ?? qq.akf(1060, 23856, 17);
		}

		public static string Kk()
		{
			return qq.ake[1061] ?? qq.akf(1061, 23873, 41);
		}

		public static string KL()
		{
			return qq.ake[1062] ?? qq.akf(1062, 23914, 19);
		}

		public static string Kl()
		{
			return qq.ake[1063] ?? qq.akf(1063, 23933, 39);
		}

		public static string KM()
		{
			return qq.ake[1064] ?? qq.akf(1064, 23972, 17);
		}

		public static string Km()
		{
			return qq.ake[1065] ?? qq.akf(1065, 23989, 41);
		}

		public static string KN()
		{
			return qq.ake[1066] ?? qq.akf(1066, 24030, 19);
		}

		public static string Kn()
		{
			return qq.ake[1067] ?? qq.akf(1067, 24049, 42);
		}

		public static string KO()
		{
			return qq.ake[1068] ?? qq.akf(1068, 24091, 20);
		}

		public static string Ko()
		{
			return qq.ake[1069] ?? qq.akf(1069, 24111, 35);
		}

		public static string KP()
		{
			return qq.ake[1070] ?? qq.akf(1070, 24146, 9);
		}

		public static string Kp()
		{
			return qq.ake[1071] ?? qq.akf(1071, 24155, 35);
		}

		public static string KQ()
		{
			// KQ passes 65: 24190 + 65 = 24255, where Kq begins.
			return qq.ake[1072] ?? qq.akf(1072, 24190, 65);
		}

		public static string Kq()
		{
			return qq.ake[1073] ?? qq.akf(1073, 24255, 20);
		}

		public static string KR()
		{
			return qq.ake[1074] ?? qq.akf(1074, 24275, 24);
		}

		public static string Kr()
		{
			return qq.ake[1075] ?? qq.akf(1075, 24299, 24);
		}

		public static string KS()
		{
			// KS passes 90, the second largest value here, spanning 24323 to 24413.
			return qq.ake[1076] ?? qq.akf(1076, 24323, 90);
		}

		public static string Ks()
		{
			return qq.ake[1077] ?? qq.akf(1077, 24413, 19);
		}

		public static string KT()
		{
			return qq.ake[1078] ?? qq.akf(1078, 24432, 20);
		}

		public static string Kt()
		{
			return qq.ake[1079] ?? qq.akf(1079, 24452, 31);
		}

		public static string KU()
		{
			return qq.ake[1080] ?? qq.akf(1080, 24483, 26);
		}

		public static string Ku()
		{
			return qq.ake[1081] ?? qq.akf(1081, 24509, 6);
		}

		public static string KV()
		{
			return qq.ake[1082] ?? qq.akf(1082, 24515, 48);
		}

		public static string Kv()
		{
			return qq.ake[1083] ?? qq.akf(1083, 24563, 19);
		}

		public static string KW()
		{
			return qq.ake[1084] ?? qq.akf(1084, 24582, 13);
		}

		public static string Kw()
		{
			return qq.ake[1085] ?? qq.akf(1085, 24595, 8);
		}

		public static string KX()
		{
			// KX and Kx pass 5 each, at 24603 and 24608. KY then passes 3 and Ky 6, so KZ starts
			// at 24622.
			return qq.ake[1086] ?? qq.akf(1086, 24603, 5);
		}

		public static string Kx()
		{
			return qq.ake[1087] ?? qq.akf(1087, 24608, 5);
		}

		public static string KY()
		{
			return qq.ake[1088] ?? qq.akf(1088, 24613, 3);
		}

		public static string Ky()
		{
			return qq.ake[1089] ?? qq.akf(1089, 24616, 6);
		}

		public static string KZ()
		{
			return qq.ake[1090] ?? qq.akf(1090, 24622, 29);
		}

		public static string Kz()
		{
			return qq.ake[1091] ?? qq.akf(1091, 24651, 11);
		}

		/// <summary>
		/// Prefix k begins at index 1092. 24662 is Kz's 24651 plus 11.
		/// </summary>
		public static string kA()
		{
			return qq.ake[1092] ?? qq.akf(1092, 24662, 12);
		}

		public static string ka()
		{
			return qq.ake[1093] ?? qq.akf(1093, 24674, 14);
		}

		public static string kB()
		{
			return qq.ake[1094] ?? qq.akf(1094, 24688, 27);
		}

		public static string kb()
		{
			return qq.ake[1095] ?? qq.akf(1095, 24715, 30);
		}

		public static string kC()
		{
			return qq.ake[1096] ?? qq.akf(1096, 24745, 15);
		}

		public static string kc()
		{
			return qq.ake[1097] ?? qq.akf(1097, 24760, 8);
		}

		public static string kD()
		{
			return qq.ake[1098] ?? qq.akf(1098, 24768, 16);
		}

		public static string kd()
		{
			return qq.ake[1099] ?? qq.akf(1099, 24784, 11);
		}

		public static string kE()
		{
			return qq.ake[1100] ?? qq.akf(1100, 24795, 12);
		}

		public static string ke()
		{
			return qq.ake[1101] ?? qq.akf(1101, 24807, 25);
		}

		public static string kF()
		{
			return qq.ake[1102] ?? qq.akf(1102, 24832, 14);
		}

		public static string kf()
		{
			// kf passes 77 from 24846, so kG starts at 24923.
			return qq.ake[1103] ?? qq.akf(1103, 24846, 77);
		}

		public static string kG()
		{
			return qq.ake[1104] ?? qq.akf(1104, 24923, 27);
		}

		public static string kg()
		{
			return qq.ake[1105] ?? qq.akf(1105, 24950, 10);
		}

		public static string kH()
		{
			return qq.ake[1106] ?? qq.akf(1106, 24960, 28);
		}

		public static string kh()
		{
			// kh passes 50 from 24988. kI and ki then take 5 and 3, reaching 25046, where kJ's 58
			// begins.
			return qq.ake[1107] ?? qq.akf(1107, 24988, 50);
		}

		public static string kI()
		{
			return qq.ake[1108] ?? qq.akf(1108, 25038, 5);
		}

		public static string ki()
		{
			return qq.ake[1109] ?? qq.akf(1109, 25043, 3);
		}

		public static string kJ()
		{
			return qq.ake[1110] ?? qq.akf(1110, 25046, 58);
		}

		public static string kj()
		{
			return qq.ake[1111] ?? qq.akf(1111, 25104, 5);
		}

		public static string kK()
		{
			return qq.ake[1112] ?? qq.akf(1112, 25109, 9);
		}

		public static string kk()
		{
			return qq.ake[1113] ?? qq.akf(1113, 25118, 15);
		}

		public static string kL()
		{
			return qq.ake[1114] ?? qq.akf(1114, 25133, 13);
		}

		/// <summary>
		/// kl reads index 1115, the highest shown. ake must therefore hold at least 1116 slots, or
		/// this read throws IndexOutOfRangeException before akf is reached.
		/// </summary>
		public static string kl()
		{
			// 25146 + 13 = 25159 is the first start after this entry. An accessor appended with
			// index 1116 would continue the pattern from there.
			return qq.ake[1115] ?? qq.akf(1115, 25146, 13);
		}
	}
}
