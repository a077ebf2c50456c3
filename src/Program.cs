/*
 * Reads the parameters, the station series and the watershed layout once, weights the series onto
 * sub-basins, then steps through time. One State per sub-basin keeps its storages between steps,
 * while one object per process serves all sub-basins. Each step passes every sub-basin through the
 * processes in a fixed chain, each reading from the State what the one before wrote back, and sums
 * their routed outflows into that step's discharge.
 */
namespace SceuaApp
{
    /// <summary>
    /// Reads every input from one folder (args[0], else the current one), runs each process for
    /// every step and sub-basin, and writes the outlet discharge to Q.txt there.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : "";
            Parameter parameter = new Parameter();
            parameter.ReadFromFile(folder);
            IO io = new IO();
            io.ReadFromFile(folder);
            Watershed watershed = new Watershed();
            watershed.ReadFromFile(folder);
            // Needs io read first, as it weights io's station series onto the sub-basins.
            watershed.Calculate(io);

            // Each sub-basin keeps its own storages and flows between steps.
            State[] states = new State[watershed.GetnW()];
            for (int nw = 0; nw < states.Length; nw++)
            {
                states[nw] = new State();
                states[nw].ReadFromFile(folder);
            }

            Evapotranspiration evapotranspiration = new Evapotranspiration();
            Runoff runoff = new Runoff();
            Source source = new Source();
            Confluence confluence = new Confluence();
            Muskingum muskingum = new Muskingum();
            // All five processes share one Parameter, and each object is reused for every
            // sub-basin and step, with the per-sub-basin values kept in the States.
            evapotranspiration.SetParameter(parameter);
            runoff.SetParameter(parameter);
            source.SetParameter(parameter);
            confluence.SetParameter(parameter);
            muskingum.SetParameter(parameter);

            // A fresh array holds zeros, so the += below sums the sub-basins from zero.
            io.m_Q = new double[io.nrows];
            for (int nt = 0; nt < io.nrows; nt++)
            {
                for (int nw = 0; nw < states.Length; nw++)
                {
                    State state = states[nw];
                    state.SetInput(nt, nw, watershed);
                    evapotranspiration.SetState(state);
                    evapotranspiration.Calculate();
                    evapotranspiration.UpdateState(state);
                    runoff.SetState(state);
                    runoff.Calculate();
                    runoff.UpdateState(state);
                    source.SetState(state);
                    source.Calculate();
                    source.UpdateState(state);
                    confluence.SetState(state);
                    confluence.Calculate();
                    confluence.UpdateState(state);
                    muskingum.SetState(state);
                    muskingum.Calculate();
                    muskingum.UpdateState(state);
                    // Outflows are added without routing between sub-basins, so the total equals
                    // the sum of each sub-basin run alone.
                    io.m_Q[nt] += state.m_O2;
                }
            }
            io.WriteToFile(folder);
        }
    }
}
