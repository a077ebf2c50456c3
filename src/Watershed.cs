/*
 * Describes a catchment split into subwatersheds and builds per-subwatershed rainfall and
 * evaporation series as weighted sums of station records. ReadFromFile loads the layout and
 * weights, and Calculate combines them with the station tables from IO. State.SetInput then pulls
 * single values through GetP, GetEM and GetF. In every index the time row comes first and the
 * subwatershed second.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SceuaApp
{
    public class Watershed
    {
        public string m_name;
        public double m_area;
        public int m_numRainfallStation;
        public int m_numEvaporationStation;
        public int m_numSubWatershed;
        public double[] m_areaSubWatershed;
        /// <summary>
        /// Indexed [subwatershed][station]: row j holds the factors by which each station's values
        /// are multiplied for subwatershed j.
        /// </summary>
        public List<List<double>> m_rateRainfallStation;
        public List<List<double>> m_rateEvaporationStation;
        public string[] m_nameRainfallStation;
        public string[] m_nameEvaporationStation;
        /// <summary>
        /// Indexed [time row][subwatershed] once Calculate has run.
        /// </summary>
        public List<List<double>> m_P;
        public List<List<double>> m_EM;

        public void ReadFromFile(string StrPath = "")
        {
            string path = System.IO.Path.Combine(StrPath, "watershed.txt");
            if (File.Exists(path))
            {
                // The file is read line by line in a fixed layout: name; total area; rainfall
                // station count; evaporation station count; subwatershed count; a tab-separated
                // line of subwatershed areas. Then come one tab-separated weight line per
                // subwatershed for rainfall, the same for evaporation, and finally one station
                // name per line.
                using (StreamReader sr = new StreamReader(path))
                {
                    m_name = sr.ReadLine();
                    // m_area is stored, but GetF returns the subwatershed areas, not this total.
                    m_area = double.Parse(sr.ReadLine());
                    m_numRainfallStation = int.Parse(sr.ReadLine());
                    m_numEvaporationStation = int.Parse(sr.ReadLine());
                    m_numSubWatershed = int.Parse(sr.ReadLine());
                    m_areaSubWatershed = new double[m_numSubWatershed];
                    // Fields must be separated by single tabs. Extra fields are ignored, and too
                    // few raise IndexOutOfRangeException.
                    string[] data = sr.ReadLine().Split('\t');
                    for (int i = 0; i < m_numSubWatershed; i++)
                    {
                        m_areaSubWatershed[i] = double.Parse(data[i]);
                    }
                    m_rateRainfallStation = new List<List<double>>(m_numSubWatershed);
                    for (int i = 0; i < m_numSubWatershed; i++)
                    {
                        m_rateRainfallStation.Add(new List<double>(m_numRainfallStation));
                        data = sr.ReadLine().Split('\t');
                        for (int j = 0; j < m_numRainfallStation; j++)
                        {
                            m_rateRainfallStation[i].Add(double.Parse(data[j]));
                        }
                    }
                    m_rateEvaporationStation = new List<List<double>>(m_numSubWatershed);
                    for (int i = 0; i < m_numSubWatershed; i++)
                    {
                        m_rateEvaporationStation.Add(new List<double>(m_numEvaporationStation));
                        data = sr.ReadLine().Split('\t');
                        for (int j = 0; j < m_numEvaporationStation; j++)
                        {
                            m_rateEvaporationStation[i].Add(double.Parse(data[j]));
                        }
                    }
                    m_nameRainfallStation = new string[m_numRainfallStation];
                    for (int i = 0; i < m_numRainfallStation; i++)
                    {
                        m_nameRainfallStation[i] = sr.ReadLine();
                    }
                    m_nameEvaporationStation = new string[m_numEvaporationStation];
                    for (int i = 0; i < m_numEvaporationStation; i++)
                    {
                        m_nameEvaporationStation[i] = sr.ReadLine();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the given lists and arrays by reference, without copying them or checking their
        /// sizes against the counts.
        /// </summary>
        public void SetValues(string name, double area, int numRainfallStation, int numEvaporationStation, int numSubWatershed, double[] areaSubWatershed, List<List<double>> rateRainfallStation, List<List<double>> rateEvaporationStation, string[] nameRainfallStation, string[] nameEvaporationStation, List<List<double>> P, List<List<double>> EM)
        {
            m_name = name;
            m_area = area;
            m_numRainfallStation = numRainfallStation;
            m_numEvaporationStation = numEvaporationStation;
            m_numSubWatershed = numSubWatershed;
            m_areaSubWatershed = areaSubWatershed;
            m_rateRainfallStation = rateRainfallStation;
            m_rateEvaporationStation = rateEvaporationStation;
            m_nameRainfallStation = nameRainfallStation;
            m_nameEvaporationStation = nameEvaporationStation;
            m_P = P;
            m_EM = EM;
        }

        /// <summary>
        /// The row count comes from io.nrows, so IO must have read its tables first. Each table
        /// needs at least that many rows and one column per station.
        /// </summary>
        public void Calculate(IO io)
        {
            int rows = io.nrows;
            int cols = m_numSubWatershed;
            m_P = new List<List<double>>(rows);
            for (int i = 0; i < rows; i++)
            {
                m_P.Add(new List<double>(cols));
                for (int j = 0; j < cols; j++)
                {
                    m_P[i].Add(0);
                    // Weights are applied as given, without normalising. Weights 0.6 and 0.4 with
                    // station values 10 and 5 give 0.6 * 10 + 0.4 * 5 = 8.
                    for (int k = 0; k < m_numRainfallStation; k++)
                    {
                        m_P[i][j] += io.m_P[i][k] * m_rateRainfallStation[j][k];
                    }
                }
            }
            m_EM = new List<List<double>>(rows);
            for (int i = 0; i < rows; i++)
            {
                m_EM.Add(new List<double>(cols));
                for (int j = 0; j < cols; j++)
                {
                    // Evaporation uses the same weighted sum, with its own station count and
                    // weights.
                    m_EM[i].Add(0);
                    for (int k = 0; k < m_numEvaporationStation; k++)
                    {
                        m_EM[i][j] += io.m_EM[i][k] * m_rateEvaporationStation[j][k];
                    }
                }
            }
        }

        public double GetP(int nt, int nw)
        {
            return m_P[nt][nw];
        }

        public double GetEM(int nt, int nw)
        {
            return m_EM[nt][nw];
        }

        /// <summary>
        /// The returned area becomes State.m_F, which Confluence uses both to scale depths to
        /// discharge and to decide whether to lag the total flow.
        /// </summary>
        public double GetF(int nw)
        {
            return m_areaSubWatershed[nw];
        }

        /// <summary>
        /// Gives the upper bound for the nw index passed to GetP, GetEM, GetF and State.SetInput.
        /// </summary>
        public int GetnW()
        {
            return m_numSubWatershed;
        }

        /// <summary>
        /// Until ReadFromFile or SetValues runs there are no subwatersheds and m_areaSubWatershed
        /// is null, so GetF would throw.
        /// </summary>
        public Watershed()
        {
            m_name = "默认流域";
            m_area = 0;
            m_numRainfallStation = 0;
            m_numEvaporationStation = 0;
            m_numSubWatershed = 0;
            m_areaSubWatershed = null;
            m_rateRainfallStation = new List<List<double>>();
            m_rateEvaporationStation = new List<List<double>>();
            m_nameRainfallStation = null;
            m_nameEvaporationStation = null;
            m_P = new List<List<double>>();
            m_EM = new List<List<double>>();
        }

        ~Watershed()
        {
            m_areaSubWatershed = null;
        }
    }
}
