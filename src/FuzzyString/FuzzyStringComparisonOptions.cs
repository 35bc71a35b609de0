/*
 * Selectable string-similarity measures numbered 0 to 11, plus a case-sensitivity choice as value
 * 12.
 */
namespace FuzzyString
{
    public enum FuzzyStringComparisonOptions : int
    {
        UseHammingDistance = 0,
        UseJaccardDistance = 1,
        UseJaroDistance = 2,
        UseJaroWinklerDistance = 3,
        UseLevenshteinDistance = 4,
        UseLongestCommonSubsequence = 5,
        UseLongestCommonSubstring = 6,
        UseNormalizedLevenshteinDistance = 7,
        UseOverlapCoefficient = 8,
        UseRatcliffObershelpSimilarity = 9,
        UseSorensenDiceDistance = 10,
        UseTanimotoCoefficient = 11,
        /// <summary>
        /// Numbering is sequential, not powers of two, so members are not bit flags.
        /// </summary>
        CaseSensitive = 12,
    }
}
