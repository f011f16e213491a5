/*
 * Exposes 232 static accessors, one for each table index from 708 to 939. Each accessor returns
 * the value in the shared Cache slot with its own number, or, when that slot is null, the result
 * of calling DecodeAndCache with that same index and two further numbers. Across consecutive
 * accessors, the second number always equals the previous accessor's second plus third. Read as
 * ranges, the pairs therefore run back to back from 14627 up to 18909. No accessor calls another,
 * and none depends on another being called first.
 */
namespace App.Strings
{
	internal partial class StringTable
	{
		/// <summary>
		/// Slot 708 is read before anything else. Because ?? tests only for null, any non-null
		/// value already in that slot is returned without DecodeAndCache being called. While the
		/// slot stays null, every call goes down the DecodeAndCache path again.
		/// </summary>
		public static string GetString708()
		{
			// Besides the index, this call passes 14627 and 23. Their sum, 14650, is exactly the
			// second argument GetString709 uses. The same sum carries from each accessor to the
			// next through GetString939, so the number pairs read as consecutive, non-overlapping
			// ranges.
			return Cache[708] ?? DecodeAndCache(708, 14627, 23);
		}

		public static string GetString709()
		{
			// The index 709 is written twice: once as the Cache subscript and once as
			// DecodeAndCache's first argument. Every accessor here keeps the two equal. Editing
			// only one would check one slot while handing DecodeAndCache a different index.
			return Cache[709] ?? DecodeAndCache(709, 14650, 27);
		}

		public static string GetString710()
		{
			// Whatever DecodeAndCache returns is passed straight back, null included, because the
			// ?? expression adds no fallback of its own. A caller that needs a non-null string has
			// to check for it.
			return Cache[710] ?? DecodeAndCache(710, 14677, 18);
		}

		public static string GetString711()
		{
			return Cache[711] ?? DecodeAndCache(711, 14695, 16);
		}

		public static string GetString712()
		{
			return Cache[712] ?? DecodeAndCache(712, 14711, 18);
		}

		public static string GetString713()
		{
			return Cache[713] ?? DecodeAndCache(713, 14729, 21);
		}

		public static string GetString714()
		{
			return Cache[714] ?? DecodeAndCache(714, 14750, 23);
		}

		public static string GetString715()
		{
			return Cache[715] ?? DecodeAndCache(715, 14773, 27);
		}

		public static string GetString716()
		{
			// At 35 this is wider than its neighbours, but the pattern is unchanged: 14800 + 35 =
			// 14835, which GetString717 uses as its start.
			return Cache[716] ?? DecodeAndCache(716, 14800, 35);
		}

		public static string GetString717()
		{
			return Cache[717] ?? DecodeAndCache(717, 14835, 21);
		}

		public static string GetString718()
		{
			return Cache[718] ?? DecodeAndCache(718, 14856, 15);
		}

		public static string GetString719()
		{
			return Cache[719] ?? DecodeAndCache(719, 14871, 26);
		}

		public static string GetString720()
		{
			return Cache[720] ?? DecodeAndCache(720, 14897, 15);
		}

		public static string GetString721()
		{
			return Cache[721] ?? DecodeAndCache(721, 14912, 19);
		}

		public static string GetString722()
		{
			return Cache[722] ?? DecodeAndCache(722, 14931, 22);
		}

		public static string GetString723()
		{
			return Cache[723] ?? DecodeAndCache(723, 14953, 15);
		}

		public static string GetString724()
		{
			return Cache[724] ?? DecodeAndCache(724, 14968, 20);
		}

		public static string GetString725()
		{
			return Cache[725] ?? DecodeAndCache(725, 14988, 27);
		}

		public static string GetString726()
		{
			// 15015 + 22 = 15037, the start of GetString727. Read as a start and a width, this
			// entry covers 15015 up to, but not including, 15037.
			return Cache[726] ?? DecodeAndCache(726, 15015, 22);
		}

		public static string GetString727()
		{
			return Cache[727] ?? DecodeAndCache(727, 15037, 20);
		}

		public static string GetString728()
		{
			return Cache[728] ?? DecodeAndCache(728, 15057, 21);
		}

		public static string GetString729()
		{
			return Cache[729] ?? DecodeAndCache(729, 15078, 24);
		}

		public static string GetString730()
		{
			return Cache[730] ?? DecodeAndCache(730, 15102, 17);
		}

		public static string GetString731()
		{
			return Cache[731] ?? DecodeAndCache(731, 15119, 22);
		}

		public static string GetString732()
		{
			return Cache[732] ?? DecodeAndCache(732, 15141, 20);
		}

		public static string GetString733()
		{
			return Cache[733] ?? DecodeAndCache(733, 15161, 29);
		}

		public static string GetString734()
		{
			return Cache[734] ?? DecodeAndCache(734, 15190, 27);
		}

		public static string GetString735()
		{
			return Cache[735] ?? DecodeAndCache(735, 15217, 26);
		}

		public static string GetString736()
		{
			return Cache[736] ?? DecodeAndCache(736, 15243, 25);
		}

		public static string GetString737()
		{
			return Cache[737] ?? DecodeAndCache(737, 15268, 24);
		}

		public static string GetString738()
		{
			return Cache[738] ?? DecodeAndCache(738, 15292, 22);
		}

		public static string GetString739()
		{
			return Cache[739] ?? DecodeAndCache(739, 15314, 24);
		}

		public static string GetString740()
		{
			return Cache[740] ?? DecodeAndCache(740, 15338, 20);
		}

		public static string GetString741()
		{
			return Cache[741] ?? DecodeAndCache(741, 15358, 21);
		}

		public static string GetString742()
		{
			return Cache[742] ?? DecodeAndCache(742, 15379, 19);
		}

		public static string GetString743()
		{
			return Cache[743] ?? DecodeAndCache(743, 15398, 20);
		}

		public static string GetString744()
		{
			return Cache[744] ?? DecodeAndCache(744, 15418, 24);
		}

		public static string GetString745()
		{
			// With 40 as its third argument, this range covers 15442 to 15482, and GetString746
			// picks up at 15482. Changing the 40 alone would leave GetString746's start where it
			// is and break the back-to-back layout.
			return Cache[745] ?? DecodeAndCache(745, 15442, 40);
		}

		public static string GetString746()
		{
			return Cache[746] ?? DecodeAndCache(746, 15482, 25);
		}

		public static string GetString747()
		{
			return Cache[747] ?? DecodeAndCache(747, 15507, 25);
		}

		public static string GetString748()
		{
			return Cache[748] ?? DecodeAndCache(748, 15532, 14);
		}

		public static string GetString749()
		{
			// 13 is the smallest third argument from GetString708 to GetString761. 15546 + 13 =
			// 15559 hands over to GetString750.
			return Cache[749] ?? DecodeAndCache(749, 15546, 13);
		}

		public static string GetString750()
		{
			return Cache[750] ?? DecodeAndCache(750, 15559, 24);
		}

		public static string GetString751()
		{
			return Cache[751] ?? DecodeAndCache(751, 15583, 26);
		}

		public static string GetString752()
		{
			return Cache[752] ?? DecodeAndCache(752, 15609, 30);
		}

		public static string GetString753()
		{
			return Cache[753] ?? DecodeAndCache(753, 15639, 14);
		}

		public static string GetString754()
		{
			return Cache[754] ?? DecodeAndCache(754, 15653, 21);
		}

		public static string GetString755()
		{
			return Cache[755] ?? DecodeAndCache(755, 15674, 19);
		}

		public static string GetString756()
		{
			return Cache[756] ?? DecodeAndCache(756, 15693, 29);
		}

		public static string GetString757()
		{
			return Cache[757] ?? DecodeAndCache(757, 15722, 16);
		}

		public static string GetString758()
		{
			return Cache[758] ?? DecodeAndCache(758, 15738, 20);
		}

		public static string GetString759()
		{
			return Cache[759] ?? DecodeAndCache(759, 15758, 28);
		}

		public static string GetString760()
		{
			return Cache[760] ?? DecodeAndCache(760, 15786, 30);
		}

		public static string GetString761()
		{
			// GetString759, 760 and 761 pass 28, 30 and 31. These move the start from 15758
			// through 15786 and 15816 to 15847.
			return Cache[761] ?? DecodeAndCache(761, 15816, 31);
		}

		public static string GetString762()
		{
			return Cache[762] ?? DecodeAndCache(762, 15847, 11);
		}

		public static string GetString763()
		{
			return Cache[763] ?? DecodeAndCache(763, 15858, 15);
		}

		public static string GetString764()
		{
			return Cache[764] ?? DecodeAndCache(764, 15873, 22);
		}

		public static string GetString765()
		{
			return Cache[765] ?? DecodeAndCache(765, 15895, 24);
		}

		public static string GetString766()
		{
			return Cache[766] ?? DecodeAndCache(766, 15919, 30);
		}

		public static string GetString767()
		{
			return Cache[767] ?? DecodeAndCache(767, 15949, 24);
		}

		public static string GetString768()
		{
			return Cache[768] ?? DecodeAndCache(768, 15973, 18);
		}

		public static string GetString769()
		{
			return Cache[769] ?? DecodeAndCache(769, 15991, 29);
		}

		public static string GetString770()
		{
			return Cache[770] ?? DecodeAndCache(770, 16020, 18);
		}

		public static string GetString771()
		{
			return Cache[771] ?? DecodeAndCache(771, 16038, 20);
		}

		public static string GetString772()
		{
			return Cache[772] ?? DecodeAndCache(772, 16058, 22);
		}

		public static string GetString773()
		{
			return Cache[773] ?? DecodeAndCache(773, 16080, 25);
		}

		public static string GetString774()
		{
			return Cache[774] ?? DecodeAndCache(774, 16105, 18);
		}

		public static string GetString775()
		{
			return Cache[775] ?? DecodeAndCache(775, 16123, 23);
		}

		public static string GetString776()
		{
			return Cache[776] ?? DecodeAndCache(776, 16146, 30);
		}

		public static string GetString777()
		{
			return Cache[777] ?? DecodeAndCache(777, 16176, 20);
		}

		public static string GetString778()
		{
			return Cache[778] ?? DecodeAndCache(778, 16196, 27);
		}

		public static string GetString779()
		{
			return Cache[779] ?? DecodeAndCache(779, 16223, 28);
		}

		public static string GetString780()
		{
			return Cache[780] ?? DecodeAndCache(780, 16251, 24);
		}

		public static string GetString781()
		{
			return Cache[781] ?? DecodeAndCache(781, 16275, 37);
		}

		public static string GetString782()
		{
			return Cache[782] ?? DecodeAndCache(782, 16312, 28);
		}

		public static string GetString783()
		{
			// GetString782 and 783 both pass 28, but from different starts, 16312 and 16340, so
			// the ranges abut rather than coincide. This one ends at 16368, GetString784's start.
			return Cache[783] ?? DecodeAndCache(783, 16340, 28);
		}

		public static string GetString784()
		{
			return Cache[784] ?? DecodeAndCache(784, 16368, 26);
		}

		public static string GetString785()
		{
			return Cache[785] ?? DecodeAndCache(785, 16394, 22);
		}

		public static string GetString786()
		{
			return Cache[786] ?? DecodeAndCache(786, 16416, 20);
		}

		public static string GetString787()
		{
			return Cache[787] ?? DecodeAndCache(787, 16436, 29);
		}

		public static string GetString788()
		{
			return Cache[788] ?? DecodeAndCache(788, 16465, 18);
		}

		public static string GetString789()
		{
			// A third argument of 1 still moves the next start along by one place: 16483 + 1 =
			// 16484, the value GetString790 passes.
			return Cache[789] ?? DecodeAndCache(789, 16483, 1);
		}

		public static string GetString790()
		{
			return Cache[790] ?? DecodeAndCache(790, 16484, 27);
		}

		public static string GetString791()
		{
			return Cache[791] ?? DecodeAndCache(791, 16511, 19);
		}

		public static string GetString792()
		{
			return Cache[792] ?? DecodeAndCache(792, 16530, 31);
		}

		public static string GetString793()
		{
			return Cache[793] ?? DecodeAndCache(793, 16561, 18);
		}

		public static string GetString794()
		{
			// Between GetString793's 18 and GetString795's 27, this entry passes only 5, spanning
			// 16579 to 16584. Each third argument is independent of its neighbours.
			return Cache[794] ?? DecodeAndCache(794, 16579, 5);
		}

		public static string GetString795()
		{
			return Cache[795] ?? DecodeAndCache(795, 16584, 27);
		}

		public static string GetString796()
		{
			return Cache[796] ?? DecodeAndCache(796, 16611, 7);
		}

		public static string GetString797()
		{
			// GetString796 and 797 pass 7 and 3. These take the start from 16611 to 16618, and
			// then to 16621 for GetString798.
			return Cache[797] ?? DecodeAndCache(797, 16618, 3);
		}

		public static string GetString798()
		{
			return Cache[798] ?? DecodeAndCache(798, 16621, 24);
		}

		public static string GetString799()
		{
			return Cache[799] ?? DecodeAndCache(799, 16645, 29);
		}

		public static string GetString800()
		{
			return Cache[800] ?? DecodeAndCache(800, 16674, 30);
		}

		public static string GetString801()
		{
			// 152 is the largest third argument among these accessors, yet the chaining still
			// holds: 16704 + 152 = 16856, which GetString802 uses. So no other range falls inside
			// 16704 to 16856.
			return Cache[801] ?? DecodeAndCache(801, 16704, 152);
		}

		public static string GetString802()
		{
			return Cache[802] ?? DecodeAndCache(802, 16856, 11);
		}

		public static string GetString803()
		{
			return Cache[803] ?? DecodeAndCache(803, 16867, 16);
		}

		public static string GetString804()
		{
			return Cache[804] ?? DecodeAndCache(804, 16883, 41);
		}

		public static string GetString805()
		{
			return Cache[805] ?? DecodeAndCache(805, 16924, 46);
		}

		public static string GetString806()
		{
			// GetString804 through 808 pass 41, 46, 48, 45 and 47 in a row. Starting from 16883
			// they add up to 227, ending at 17110, where GetString809 begins.
			return Cache[806] ?? DecodeAndCache(806, 16970, 48);
		}

		public static string GetString807()
		{
			return Cache[807] ?? DecodeAndCache(807, 17018, 45);
		}

		public static string GetString808()
		{
			return Cache[808] ?? DecodeAndCache(808, 17063, 47);
		}

		public static string GetString809()
		{
			return Cache[809] ?? DecodeAndCache(809, 17110, 16);
		}

		public static string GetString810()
		{
			// From GetString810 to 812 the third arguments are 4, 6 and 4. These take the starts
			// from 17126 to 17130, then 17136, and finally 17140 for GetString813.
			return Cache[810] ?? DecodeAndCache(810, 17126, 4);
		}

		public static string GetString811()
		{
			return Cache[811] ?? DecodeAndCache(811, 17130, 6);
		}

		public static string GetString812()
		{
			return Cache[812] ?? DecodeAndCache(812, 17136, 4);
		}

		public static string GetString813()
		{
			return Cache[813] ?? DecodeAndCache(813, 17140, 29);
		}

		public static string GetString814()
		{
			return Cache[814] ?? DecodeAndCache(814, 17169, 29);
		}

		public static string GetString815()
		{
			return Cache[815] ?? DecodeAndCache(815, 17198, 32);
		}

		public static string GetString816()
		{
			return Cache[816] ?? DecodeAndCache(816, 17230, 25);
		}

		public static string GetString817()
		{
			return Cache[817] ?? DecodeAndCache(817, 17255, 24);
		}

		public static string GetString818()
		{
			return Cache[818] ?? DecodeAndCache(818, 17279, 27);
		}

		public static string GetString819()
		{
			return Cache[819] ?? DecodeAndCache(819, 17306, 13);
		}

		public static string GetString820()
		{
			// GetString820 and 821 both pass 2, at 17319 and 17321, so their ranges are adjacent.
			// Equal widths do not make two entries share a range, because each start is distinct.
			return Cache[820] ?? DecodeAndCache(820, 17319, 2);
		}

		public static string GetString821()
		{
			return Cache[821] ?? DecodeAndCache(821, 17321, 2);
		}

		public static string GetString822()
		{
			return Cache[822] ?? DecodeAndCache(822, 17323, 71);
		}

		public static string GetString823()
		{
			return Cache[823] ?? DecodeAndCache(823, 17394, 7);
		}

		public static string GetString824()
		{
			return Cache[824] ?? DecodeAndCache(824, 17401, 33);
		}

		public static string GetString825()
		{
			return Cache[825] ?? DecodeAndCache(825, 17434, 10);
		}

		public static string GetString826()
		{
			return Cache[826] ?? DecodeAndCache(826, 17444, 22);
		}

		public static string GetString827()
		{
			return Cache[827] ?? DecodeAndCache(827, 17466, 22);
		}

		public static string GetString828()
		{
			return Cache[828] ?? DecodeAndCache(828, 17488, 23);
		}

		public static string GetString829()
		{
			return Cache[829] ?? DecodeAndCache(829, 17511, 25);
		}

		public static string GetString830()
		{
			// GetString830, 831 and 832 pass 61, 60 and 72. The chain runs 17536 + 61 = 17597,
			// 17597 + 60 = 17657 and 17657 + 72 = 17729, the start of GetString833.
			return Cache[830] ?? DecodeAndCache(830, 17536, 61);
		}

		public static string GetString831()
		{
			return Cache[831] ?? DecodeAndCache(831, 17597, 60);
		}

		public static string GetString832()
		{
			return Cache[832] ?? DecodeAndCache(832, 17657, 72);
		}

		public static string GetString833()
		{
			return Cache[833] ?? DecodeAndCache(833, 17729, 15);
		}

		public static string GetString834()
		{
			return Cache[834] ?? DecodeAndCache(834, 17744, 16);
		}

		public static string GetString835()
		{
			return Cache[835] ?? DecodeAndCache(835, 17760, 14);
		}

		public static string GetString836()
		{
			// 17774 + 3 = 17777 for GetString837, whose 27 then carries the chain to 17804.
			return Cache[836] ?? DecodeAndCache(836, 17774, 3);
		}

		public static string GetString837()
		{
			return Cache[837] ?? DecodeAndCache(837, 17777, 27);
		}

		public static string GetString838()
		{
			// GetString838 and 839 each take a single position, 17804 and 17805, so GetString840
			// starts at 17806.
			return Cache[838] ?? DecodeAndCache(838, 17804, 1);
		}

		public static string GetString839()
		{
			return Cache[839] ?? DecodeAndCache(839, 17805, 1);
		}

		public static string GetString840()
		{
			return Cache[840] ?? DecodeAndCache(840, 17806, 40);
		}

		public static string GetString841()
		{
			return Cache[841] ?? DecodeAndCache(841, 17846, 45);
		}

		public static string GetString842()
		{
			return Cache[842] ?? DecodeAndCache(842, 17891, 22);
		}

		public static string GetString843()
		{
			return Cache[843] ?? DecodeAndCache(843, 17913, 14);
		}

		public static string GetString844()
		{
			return Cache[844] ?? DecodeAndCache(844, 17927, 11);
		}

		public static string GetString845()
		{
			return Cache[845] ?? DecodeAndCache(845, 17938, 10);
		}

		public static string GetString846()
		{
			return Cache[846] ?? DecodeAndCache(846, 17948, 17);
		}

		public static string GetString847()
		{
			return Cache[847] ?? DecodeAndCache(847, 17965, 8);
		}

		public static string GetString848()
		{
			return Cache[848] ?? DecodeAndCache(848, 17973, 9);
		}

		public static string GetString849()
		{
			return Cache[849] ?? DecodeAndCache(849, 17982, 33);
		}

		public static string GetString850()
		{
			// GetString849 and 850 pass 33 and 35, running from 17982 to 18015 and then to 18050.
			// The one-wide GetString851 sits there before GetString852 resumes at 18051.
			return Cache[850] ?? DecodeAndCache(850, 18015, 35);
		}

		public static string GetString851()
		{
			return Cache[851] ?? DecodeAndCache(851, 18050, 1);
		}

		public static string GetString852()
		{
			return Cache[852] ?? DecodeAndCache(852, 18051, 18);
		}

		public static string GetString853()
		{
			return Cache[853] ?? DecodeAndCache(853, 18069, 29);
		}

		public static string GetString854()
		{
			return Cache[854] ?? DecodeAndCache(854, 18098, 13);
		}

		public static string GetString855()
		{
			return Cache[855] ?? DecodeAndCache(855, 18111, 14);
		}

		public static string GetString856()
		{
			return Cache[856] ?? DecodeAndCache(856, 18125, 10);
		}

		public static string GetString857()
		{
			return Cache[857] ?? DecodeAndCache(857, 18135, 7);
		}

		public static string GetString858()
		{
			return Cache[858] ?? DecodeAndCache(858, 18142, 14);
		}

		public static string GetString859()
		{
			return Cache[859] ?? DecodeAndCache(859, 18156, 10);
		}

		public static string GetString860()
		{
			return Cache[860] ?? DecodeAndCache(860, 18166, 21);
		}

		public static string GetString861()
		{
			return Cache[861] ?? DecodeAndCache(861, 18187, 13);
		}

		public static string GetString862()
		{
			return Cache[862] ?? DecodeAndCache(862, 18200, 15);
		}

		public static string GetString863()
		{
			return Cache[863] ?? DecodeAndCache(863, 18215, 7);
		}

		public static string GetString864()
		{
			return Cache[864] ?? DecodeAndCache(864, 18222, 28);
		}

		public static string GetString865()
		{
			return Cache[865] ?? DecodeAndCache(865, 18250, 8);
		}

		public static string GetString866()
		{
			return Cache[866] ?? DecodeAndCache(866, 18258, 17);
		}

		public static string GetString867()
		{
			// 37 is the largest third argument from GetString851 to 876. It spans 18275 to 18312
			// before GetString868 takes over.
			return Cache[867] ?? DecodeAndCache(867, 18275, 37);
		}

		public static string GetString868()
		{
			return Cache[868] ?? DecodeAndCache(868, 18312, 11);
		}

		public static string GetString869()
		{
			return Cache[869] ?? DecodeAndCache(869, 18323, 15);
		}

		public static string GetString870()
		{
			return Cache[870] ?? DecodeAndCache(870, 18338, 8);
		}

		public static string GetString871()
		{
			return Cache[871] ?? DecodeAndCache(871, 18346, 16);
		}

		public static string GetString872()
		{
			return Cache[872] ?? DecodeAndCache(872, 18362, 11);
		}

		public static string GetString873()
		{
			return Cache[873] ?? DecodeAndCache(873, 18373, 12);
		}

		public static string GetString874()
		{
			return Cache[874] ?? DecodeAndCache(874, 18385, 25);
		}

		public static string GetString875()
		{
			return Cache[875] ?? DecodeAndCache(875, 18410, 11);
		}

		public static string GetString876()
		{
			return Cache[876] ?? DecodeAndCache(876, 18421, 10);
		}

		public static string GetString877()
		{
			// GetString877 to 885 all pass single-digit third arguments. From 18431 they advance
			// by 5, 5, 4, 5, 6, 8, 7, 3 and 8 to reach 18482.
			return Cache[877] ?? DecodeAndCache(877, 18431, 5);
		}

		public static string GetString878()
		{
			return Cache[878] ?? DecodeAndCache(878, 18436, 5);
		}

		public static string GetString879()
		{
			return Cache[879] ?? DecodeAndCache(879, 18441, 4);
		}

		public static string GetString880()
		{
			return Cache[880] ?? DecodeAndCache(880, 18445, 5);
		}

		public static string GetString881()
		{
			return Cache[881] ?? DecodeAndCache(881, 18450, 6);
		}

		public static string GetString882()
		{
			return Cache[882] ?? DecodeAndCache(882, 18456, 8);
		}

		public static string GetString883()
		{
			return Cache[883] ?? DecodeAndCache(883, 18464, 7);
		}

		public static string GetString884()
		{
			return Cache[884] ?? DecodeAndCache(884, 18471, 3);
		}

		public static string GetString885()
		{
			return Cache[885] ?? DecodeAndCache(885, 18474, 8);
		}

		public static string GetString886()
		{
			// GetString886, 887 and 888 start at 18482, 18483 and 18484 with a width of 1 each.
			// Together they cover three consecutive positions and leave 18485 for GetString889.
			return Cache[886] ?? DecodeAndCache(886, 18482, 1);
		}

		public static string GetString887()
		{
			return Cache[887] ?? DecodeAndCache(887, 18483, 1);
		}

		public static string GetString888()
		{
			return Cache[888] ?? DecodeAndCache(888, 18484, 1);
		}

		public static string GetString889()
		{
			return Cache[889] ?? DecodeAndCache(889, 18485, 8);
		}

		public static string GetString890()
		{
			return Cache[890] ?? DecodeAndCache(890, 18493, 4);
		}

		public static string GetString891()
		{
			return Cache[891] ?? DecodeAndCache(891, 18497, 5);
		}

		public static string GetString892()
		{
			return Cache[892] ?? DecodeAndCache(892, 18502, 2);
		}

		public static string GetString893()
		{
			return Cache[893] ?? DecodeAndCache(893, 18504, 7);
		}

		public static string GetString894()
		{
			return Cache[894] ?? DecodeAndCache(894, 18511, 6);
		}

		public static string GetString895()
		{
			return Cache[895] ?? DecodeAndCache(895, 18517, 2);
		}

		public static string GetString896()
		{
			return Cache[896] ?? DecodeAndCache(896, 18519, 1);
		}

		public static string GetString897()
		{
			return Cache[897] ?? DecodeAndCache(897, 18520, 1);
		}

		public static string GetString898()
		{
			return Cache[898] ?? DecodeAndCache(898, 18521, 5);
		}

		public static string GetString899()
		{
			return Cache[899] ?? DecodeAndCache(899, 18526, 1);
		}

		public static string GetString900()
		{
			// GetString899, 900 and 901 repeat the one-wide pattern at 18526, 18527 and 18528. A
			// non-null slot for one of them has no bearing on the others, because each reads its
			// own Cache slot.
			return Cache[900] ?? DecodeAndCache(900, 18527, 1);
		}

		public static string GetString901()
		{
			return Cache[901] ?? DecodeAndCache(901, 18528, 1);
		}

		public static string GetString902()
		{
			return Cache[902] ?? DecodeAndCache(902, 18529, 3);
		}

		public static string GetString903()
		{
			return Cache[903] ?? DecodeAndCache(903, 18532, 4);
		}

		public static string GetString904()
		{
			return Cache[904] ?? DecodeAndCache(904, 18536, 4);
		}

		public static string GetString905()
		{
			return Cache[905] ?? DecodeAndCache(905, 18540, 3);
		}

		public static string GetString906()
		{
			return Cache[906] ?? DecodeAndCache(906, 18543, 7);
		}

		public static string GetString907()
		{
			return Cache[907] ?? DecodeAndCache(907, 18550, 5);
		}

		public static string GetString908()
		{
			return Cache[908] ?? DecodeAndCache(908, 18555, 4);
		}

		public static string GetString909()
		{
			return Cache[909] ?? DecodeAndCache(909, 18559, 9);
		}

		public static string GetString910()
		{
			return Cache[910] ?? DecodeAndCache(910, 18568, 2);
		}

		public static string GetString911()
		{
			return Cache[911] ?? DecodeAndCache(911, 18570, 2);
		}

		public static string GetString912()
		{
			// 18572 + 35 = 18607, GetString913's start. This wider entry sits among much narrower
			// neighbours, such as GetString911 and 913, which pass 2.
			return Cache[912] ?? DecodeAndCache(912, 18572, 35);
		}

		public static string GetString913()
		{
			return Cache[913] ?? DecodeAndCache(913, 18607, 2);
		}

		public static string GetString914()
		{
			return Cache[914] ?? DecodeAndCache(914, 18609, 5);
		}

		public static string GetString915()
		{
			return Cache[915] ?? DecodeAndCache(915, 18614, 2);
		}

		public static string GetString916()
		{
			return Cache[916] ?? DecodeAndCache(916, 18616, 6);
		}

		public static string GetString917()
		{
			return Cache[917] ?? DecodeAndCache(917, 18622, 4);
		}

		public static string GetString918()
		{
			return Cache[918] ?? DecodeAndCache(918, 18626, 9);
		}

		public static string GetString919()
		{
			return Cache[919] ?? DecodeAndCache(919, 18635, 4);
		}

		public static string GetString920()
		{
			return Cache[920] ?? DecodeAndCache(920, 18639, 4);
		}

		public static string GetString921()
		{
			// GetString921 and 922 pass 10 and 16, carrying the chain from 18643 through 18653 to
			// 18669.
			return Cache[921] ?? DecodeAndCache(921, 18643, 10);
		}

		public static string GetString922()
		{
			return Cache[922] ?? DecodeAndCache(922, 18653, 16);
		}

		public static string GetString923()
		{
			return Cache[923] ?? DecodeAndCache(923, 18669, 5);
		}

		public static string GetString924()
		{
			// 47 is the largest third argument among GetString902 to 939. It reaches from 18674 to
			// 18721, where GetString925 begins.
			return Cache[924] ?? DecodeAndCache(924, 18674, 47);
		}

		public static string GetString925()
		{
			return Cache[925] ?? DecodeAndCache(925, 18721, 5);
		}

		public static string GetString926()
		{
			return Cache[926] ?? DecodeAndCache(926, 18726, 8);
		}

		public static string GetString927()
		{
			return Cache[927] ?? DecodeAndCache(927, 18734, 13);
		}

		public static string GetString928()
		{
			return Cache[928] ?? DecodeAndCache(928, 18747, 19);
		}

		public static string GetString929()
		{
			return Cache[929] ?? DecodeAndCache(929, 18766, 2);
		}

		public static string GetString930()
		{
			// 18768 + 21 = 18789, where the run of three two-wide entries, GetString931 to 933,
			// starts.
			return Cache[930] ?? DecodeAndCache(930, 18768, 21);
		}

		public static string GetString931()
		{
			return Cache[931] ?? DecodeAndCache(931, 18789, 2);
		}

		public static string GetString932()
		{
			// GetString931, 932 and 933 each pass 2 from 18789, stepping to 18791, 18793 and then
			// 18795 for GetString934.
			return Cache[932] ?? DecodeAndCache(932, 18791, 2);
		}

		public static string GetString933()
		{
			return Cache[933] ?? DecodeAndCache(933, 18793, 2);
		}

		public static string GetString934()
		{
			return Cache[934] ?? DecodeAndCache(934, 18795, 5);
		}

		public static string GetString935()
		{
			return Cache[935] ?? DecodeAndCache(935, 18800, 9);
		}

		public static string GetString936()
		{
			return Cache[936] ?? DecodeAndCache(936, 18809, 15);
		}

		public static string GetString937()
		{
			// 18824 + 37 = 18861, the start GetString938 passes. GetString938 then adds 25 to
			// reach 18886 for GetString939.
			return Cache[937] ?? DecodeAndCache(937, 18824, 37);
		}

		public static string GetString938()
		{
			return Cache[938] ?? DecodeAndCache(938, 18861, 25);
		}

		public static string GetString939()
		{
			// 18886 + 23 = 18909 is the highest end reached by any accessor here. The whole run
			// from 14627 to 18909 spans 4282 positions, which is exactly the sum of all 232 third
			// arguments, since the ranges neither gap nor overlap.
			return Cache[939] ?? DecodeAndCache(939, 18886, 23);
		}
	}
}
