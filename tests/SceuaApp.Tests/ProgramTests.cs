/*
 * Runs the whole program on one fixed set of input files and checks the discharge it writes. Only
 * the watershed layout varies between runs.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace SceuaApp.Tests
{
    public class ProgramTests
    {
        // Writes the five input files, with the given watershed.txt lines, and runs the program on
        // them; returns Q.txt.
        private static double[] Run(params string[] watershed)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "parameter.txt"), "0.8\n20\n80\n0.15\nrunoff\n120\n0.2\n0.01\nsource\n20\n1.5\n0.35\n0.35\nrouting\n0.1\n0.6\n0.95\n0.2\n24\n0.4\n");
            File.WriteAllText(Path.Combine(folder, "time.txt"), "24\n");
            File.WriteAllLines(Path.Combine(folder, "watershed.txt"), watershed);
            // Eight steps of rain at two stations, the first two dry; EM.txt holds one evaporation
            // station.
            File.WriteAllText(Path.Combine(folder, "P.txt"), "8 2\n0 0\n0 0\n30 20\n45 50\n10 5\n0 0\n0 0\n0 0\n");
            File.WriteAllText(Path.Combine(folder, "EM.txt"), "8 1\n3\n3\n1\n1\n2\n3\n3\n3\n");
            Program.Main(new[] { folder });
            return File.ReadAllLines(Path.Combine(folder, "Q.txt")).Select(double.Parse).ToArray();
        }

        [Fact]
        public void Main_WritesOneDischargeAStep_ZeroBeforeRainAndPositiveAfter()
        {
            double[] q = Run("Basin", "500", "2", "1", "2", "150\t350", "0.6\t0.4", "0.3\t0.7", "1", "1", "A", "B", "E");

            Assert.Equal(8, q.Length);
            // The two dry first steps must give exactly 0, and every later step some flow.
            Assert.Equal(new double[] { 0, 0 }, q.Take(2));
            Assert.All(q.Skip(2), value => Assert.True(value > 0));
        }

        [Fact]
        public void Main_GivesTheSumOfLargeSubBasinsRunAlone()
        {
            // Runs the whole basin with areas 300 and 400, then each sub-basin alone with the same
            // station weights. Since Main adds the sub-basin outflows unrouted, the parts must sum
            // to the whole at every step.
            double[] both = Run("Basin", "700", "2", "1", "2", "300\t400", "0.6\t0.4", "0.3\t0.7", "1", "1", "A", "B", "E");
            double[] first = Run("Basin", "300", "2", "1", "1", "300", "0.6\t0.4", "1", "A", "B", "E");
            double[] second = Run("Basin", "400", "2", "1", "1", "400", "0.3\t0.7", "1", "A", "B", "E");

            for (int nt = 0; nt < both.Length; nt++)
            {
                Assert.Equal(first[nt] + second[nt], both[nt], 9);
            }
        }
    }
}
