/*
 * Checks the readers of the input files. Each test writes files into a fresh temporary folder,
 * reads them back and compares the parsed values, including the defaults kept when a file is
 * absent and the text written to Q.txt.
 */
using System.IO;
using Xunit;

namespace SceuaApp.Tests
{
    public class FileTests
    {
        // Makes a temporary folder holding the given files, as name and text pairs.
        private static string Folder(params string[] files)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // Arguments alternate name and text, so the loop steps by two and expects an even
            // count.
            for (int i = 0; i < files.Length; i += 2)
            {
                File.WriteAllText(Path.Combine(folder, files[i]), files[i + 1]);
            }
            return folder;
        }

        [Fact]
        public void Parameter_ReadsInOrderPastTheSkippedLines_AndKeepsDefaultsWhenMissing()
        {
            Parameter parameter = new Parameter();
            parameter.ReadFromFile(Folder("parameter.txt", "1\n2\n3\n4\nrunoff\n5\n6\n7\nsource\n8\n9\n10\n11\nrouting\n12\n13\n14\n15\n16\n17\n"));
            // The asserted values are the first and last number of each block around the runoff,
            // source and routing lines: 1 and 4, 5 and 7, 8 and 11, 12 and 17.
            Assert.Equal(new double[] { 1, 4, 5, 7, 8, 11, 12, 17 }, new[] { parameter.m_KC, parameter.m_C, parameter.m_WM, parameter.m_IM, parameter.m_SM, parameter.m_KI, parameter.m_CS, parameter.m_XE });

            Parameter defaults = new Parameter();
            // An empty folder has no parameter.txt, so the defaults stay.
            defaults.ReadFromFile(Folder());
            Assert.Equal(0.8, defaults.m_KC);
            Assert.Equal(24, defaults.m_KE);
        }

        [Fact]
        public void State_ReadsTheStepLength_AndKeeps24WhenMissing()
        {
            State state = new State();
            state.ReadFromFile(Folder("time.txt", "6\n"));
            Assert.Equal(6, state.m_dt);

            State defaults = new State();
            defaults.ReadFromFile(Folder());
            Assert.Equal(24, defaults.m_dt);
        }

        [Fact]
        public void Watershed_ReadsTheLayout_AndWeightsStationsOntoSubBasins()
        {
            string folder = Folder("watershed.txt", "Basin\n500\n2\n1\n2\n150\t350\n0.6\t0.4\n0.3\t0.7\n1\n0.5\nA\nB\nE\n", "P.txt", "1 2\n10 5\n", "EM.txt", "1 1\n4\n");
            IO io = new IO();
            io.ReadFromFile(folder);
            Watershed watershed = new Watershed();
            watershed.ReadFromFile(folder);
            watershed.Calculate(io);

            Assert.Equal(2, watershed.GetnW());
            Assert.Equal(350, watershed.GetF(1));
            Assert.Equal(new[] { "A", "B" }, watershed.m_nameRainfallStation);
            // With the P row 10 and 5, the first sub-basin's weights 0.6 and 0.4 give 6 + 2 = 8,
            // and the second's 0.3 and 0.7 give 3 + 3.5 = 6.5. The single EM value 4 times 0.5
            // gives 2.
            Assert.Equal(8, watershed.GetP(0, 0), 9);
            Assert.Equal(6.5, watershed.GetP(0, 1), 9);
            Assert.Equal(2, watershed.GetEM(0, 1), 9);
        }

        [Fact]
        public void IO_ReadsTheSeries_AndWritesOneDischargeALine()
        {
            string folder = Folder("P.txt", "2 2\n1 2\n3 4.5\n", "EM.txt", "2 1\n0.5\n0.7\n");
            IO io = new IO();
            io.ReadFromFile(folder);
            Assert.Equal(2, io.nrows);
            Assert.Equal(4.5, io.m_P[1][1]);
            Assert.Equal(0.7, io.m_EM[1][0]);

            io.m_Q = new[] { 1.5, 2 };
            io.WriteToFile(folder);
            // Each discharge goes on its own line in its shortest form, so 2.0 appears as 2.
            Assert.Equal(new[] { "1.5", "2" }, File.ReadAllLines(Path.Combine(folder, "Q.txt")));
        }
    }
}
