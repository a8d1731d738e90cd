/*
 * Holds a fixed catalogue of base entries as one static array of BaseData. Each entry is built
 * from a name string, a BaseCategoryType, an integer value and a boolean flag. Nothing here
 * computes anything: the table is read as-is by code that walks data, so the array's order and
 * contents are all it defines. The first entry takes its name from SpriteManager.DEFAULT_BASE_NAME
 * rather than from a literal, so it follows whatever that constant holds.
 */
using UnityEngine;

/// <summary>
/// Static class with no instances. The array is built once, when the type is first used.
/// </summary>
public static class BaseDataConst {

	/// <summary>
	/// Entries run in non-decreasing order of the integer argument: 100, then 500, 1000, 2500, 5000
	/// and finally 10000. The inline comments label each run by category and value. Within a run
	/// the numbered names are not in numeric order, and the 1000 run mixes Patterns and Default
	/// entries, so position shows neither name order nor category grouping. Besides the default
	/// entry, names numbered 001 to 051 each appear exactly once, giving 52 entries. readonly only
	/// fixes the array reference, so individual elements can still be replaced at runtime.
	/// </summary>
	public static readonly BaseData[] data = {
		// Default, 100
		new BaseData(SpriteManager.DEFAULT_BASE_NAME, BaseCategoryType.Default, 100, false),

		// Default, 500
		new BaseData("base_048_pattern_black_lines_across", BaseCategoryType.Default, 500, true),
		new BaseData("base_049_pattern_black_lines_vertical", BaseCategoryType.Default, 500, true),
		new BaseData("base_001_pattern_dots_circle", BaseCategoryType.Default, 500, false),
		new BaseData("base_002_pattern_halftone_seamless", BaseCategoryType.Default, 500, false),
		new BaseData("base_003_pattern_simple_star", BaseCategoryType.Default, 500, false),
		new BaseData("base_004_pattern_starline", BaseCategoryType.Default, 500, false),
		new BaseData("base_005_pattern_minimal_zigzag", BaseCategoryType.Default, 500, false),
		new BaseData("base_031_pattern_blue_circle", BaseCategoryType.Default, 500, true),
		new BaseData("base_032_object_orange_eyeball", BaseCategoryType.Default, 500, true),
		new BaseData("base_033_pattern_blue_squares", BaseCategoryType.Default, 500, true),

		// Patterns and Default, 1000
		new BaseData("base_006_pattern_crumpled_paper", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_007_pattern_polka_dots", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_008_pattern_stripes_1", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_009_pattern_stripes_2", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_010_pattern_stripes_3", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_011_pattern_blue_background", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_012_pattern_blue_chevron", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_013_pattern_blue_waves", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_014_pattern_circular_dots", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_015_pattern_pink_dot", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_016_pattern_square_dots", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_017_pattern_black_whirlpool", BaseCategoryType.Patterns, 1000, false),
		new BaseData("base_043_pattern_blue_circles", BaseCategoryType.Default, 1000, true),
		new BaseData("base_045_pattern_bauhaus", BaseCategoryType.Default, 1000, true),
		new BaseData("base_046_pattern_jp_half_circles", BaseCategoryType.Default, 1000, true),
		new BaseData("base_050_pattern_sunburst", BaseCategoryType.Default, 1000, true),
		new BaseData("base_051_pattern_starburst", BaseCategoryType.Default, 1000, true),
		new BaseData("base_034_pattern_geometric_blues", BaseCategoryType.Default, 1000, true),
		new BaseData("base_035_pattern_grass", BaseCategoryType.Default, 1000, true),
		new BaseData("base_036_pattern_little_squares", BaseCategoryType.Default, 1000, true),
		new BaseData("base_037_object_heart", BaseCategoryType.Default, 1000, true),
		new BaseData("base_038_object_skull_orange", BaseCategoryType.Default, 1000, true),
		new BaseData("base_039_object_mustache_hat", BaseCategoryType.Default, 1000, true),
		new BaseData("base_040_object_mustache_1", BaseCategoryType.Default, 1000, true),
		new BaseData("base_041_object_mustache_2", BaseCategoryType.Default, 1000, true),

		// Patterns, 2500
		new BaseData("base_044_pattern_blue_dots", BaseCategoryType.Patterns, 2500, true),
		new BaseData("base_047_object_gingerbread_man", BaseCategoryType.Patterns, 2500, true),
		new BaseData("base_018_object_gold_crown", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_019_animal_cow_face", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_020_animal_goat_face", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_021_animal_chicken_face", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_022_animal_pig_face", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_023_pattern_teal_mosaic", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_024_pattern_decorative_circle", BaseCategoryType.Patterns, 2500, false),
		new BaseData("base_025_pattern_neon_circle", BaseCategoryType.Patterns, 2500, false),

		// Patterns, 5000
		new BaseData("base_026_animal_lion_1", BaseCategoryType.Patterns, 5000, false),
		new BaseData("base_027_animal_elephant_1", BaseCategoryType.Patterns, 5000, false),
		new BaseData("base_028_animal_pig_1", BaseCategoryType.Patterns, 5000, false),
		new BaseData("base_029_animal_cat_1", BaseCategoryType.Patterns, 5000, false),
		new BaseData("base_030_animal_dog_1", BaseCategoryType.Patterns, 5000, false),

		// Patterns, 10000
		new BaseData("base_042_object_poo", BaseCategoryType.Patterns, 10000, true),
	};
}
