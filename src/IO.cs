/*
 * Loads station rainfall and evaporation tables from P.txt and EM.txt in a given directory, and
 * writes the computed discharge series to Q.txt. Each input file opens with a header line holding
 * the row and column counts, followed by that many rows of numbers separated by single spaces.
 * Watershed.Calculate reads m_P, m_EM and nrows to build per-subwatershed series.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SceuaApp
{
    public class IO
    {
        public List<List<double>> m_P;
        public List<List<double>> m_EM;
        public double[] m_Q;

        /// <summary>
        /// Both reads share these counts: when EM.txt exists, its header overwrites the counts
        /// taken from P.txt.
        /// </summary>
        public int nrows;
        public int ncols;

        public void ReadFromFile(string StrPath = "")
        {
            string path;

            path = System.IO.Path.Combine(StrPath, "P.txt");
            // A missing file is skipped without error, leaving the list from the constructor or an
            // earlier read.
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string[] words = sr.ReadLine().Split(' ');
                    nrows = int.Parse(words[0]);
                    ncols = int.Parse(words[1]);
                    m_P = new List<List<double>>(nrows);
                    for (int i = 0; i < nrows; i++)
                    {
                        m_P.Add(new List<double>(ncols));
                        // Values are split on a single space, so a doubled or trailing space
                        // yields an empty field that double.Parse rejects. Fields beyond ncols are
                        // ignored.
                        string[] data = sr.ReadLine().Split(' ');
                        for (int j = 0; j < ncols; j++)
                        {
                            m_P[i].Add(double.Parse(data[j]));
                        }
                    }
                }
            }

            path = System.IO.Path.Combine(StrPath, "EM.txt");
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string[] words = sr.ReadLine().Split(' ');
                    nrows = int.Parse(words[0]);
                    ncols = int.Parse(words[1]);
                    m_EM = new List<List<double>>(nrows);
                    for (int i = 0; i < nrows; i++)
                    {
                        m_EM.Add(new List<double>(ncols));
                        string[] data = sr.ReadLine().Split(' ');
                        for (int j = 0; j < ncols; j++)
                        {
                            m_EM[i].Add(double.Parse(data[j]));
                        }
                    }
                }
            }
        }

        public void WriteToFile(string StrPath = "")
        {
            string path;

            path = System.IO.Path.Combine(StrPath, "Q.txt");
            // m_Q starts null and must be assigned before this call. Any existing Q.txt is
            // overwritten, one value per line.
            using (StreamWriter sw = new StreamWriter(path))
            {
                foreach (double q in m_Q)
                {
                    sw.WriteLine(q);
                }
            }
        }

        public IO()
        {
            m_Q = null;
            nrows = 0;
            ncols = 0;
            m_P = new List<List<double>>();
            m_EM = new List<List<double>>();
        }

        ~IO()
        {
            m_Q = null;
        }
    }
}
