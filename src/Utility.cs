namespace TPO.Utility
{
    /// <summary>
    /// The part of the program the user is in: one of the four test sections, the review run or
    /// the answers page.
    /// </summary>
    public enum TestingSection
    {
        READING,
        LISTENING,
        SPEAKING,
        WRITING,
        REVIEW,
        VIEWANSWERS
    }

    /// <summary>
    /// Question kinds: NORMAL is single or multiple choice, INSERT places a sentence in the
    /// passage, SUMMARY fills slots from six choices, SORT orders items, TABEL ticks a grid.
    /// </summary>
    public enum QuestionType
    {
        NORMAL,
        INSERT,
        SUMMARY,
        SORT,
        TABEL
    }

    /// <summary>
    /// Flags per test number (index 1 to 27).
    /// </summary>
    public static class ConstantValues
    {
        /// <summary>
        /// Whether a test is activated. All false; only a bought licence may change that.
        /// </summary>
        public static bool[] TPOACTIVED = new bool[28];

        /// <summary>
        /// Whether a test ships explanations, translations and read-aloud audio.
        /// </summary>
        public static bool[] TPOEXPLANATION = new bool[28];

        static ConstantValues()
        {
            // Only the sample test 1 comes with explanations.
            TPOEXPLANATION[1] = true;
        }
    }
}
