/*
 * Checks how a comma-separated line becomes a Sample or a Result when its values are missing or
 * not in the allowed lists. Unknown sample values fall back to OTHER or to an empty text and are
 * kept in the note, and a quoted comma stays inside its value.
 */
using System;
using System.Linq;
using TalneLor.Classes;
using Xunit;

namespace TalneLor.Tests
{
    public class LineParsingTests
    {
        [Fact]
        public void SampleLineFallsBackForValuesNotInTheLists()
        {
            // All 35 sample columns are empty except the three set below.
            string[] values = Enumerable.Repeat("", 35).ToArray();
            values[4] = "y";
            values[5] = "MUD";
            values[20] = "PIPE";

            Sample sample = new Sample(TestFiles.Line(values));

            Assert.Equal("", sample.DuplicateSample);
            Assert.Equal("OTHER", sample.Matrix);
            Assert.Equal("OTHER", sample.SampleType);
            // Texts that fell back are joined into the note in column order, separated by a space.
            Assert.Equal("MUD PIPE", sample.SampleNote);
        }

        [Fact]
        public void ResultLineKeepsQuotedCommasAndFallsBackForMissingValues()
        {
            // Only nine values are given, so the later columns are missing, and "X" is not an
            // allowed filtered value.
            Result result = new Result(TestFiles.Line("SRP1", "2024-03-15", "S-1", "L1", "SOIL", "X", "8260", "", "Xylenes, total"));

            Assert.Equal("", result.Filtered);
            // A missing analysis date becomes DateTime.MinValue instead of raising an error.
            Assert.Equal(DateTime.MinValue, result.AnalysisDate);
            Assert.Equal("Xylenes, total", result.ParameterName);
            Assert.Equal("", result.SampleVolume);
        }
    }
}
