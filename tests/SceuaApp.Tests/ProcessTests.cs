/*
 * Drives each process alone, with a default or slightly changed Parameter and a State built from
 * named values. It checks the fields that Calculate leaves on the process against hand-worked
 * figures.
 */
using Xunit;

namespace SceuaApp.Tests
{
    public class ProcessTests
    {
        [Theory]
        [InlineData(10, 30, 4, 0, 0)]
        [InlineData(0, 40, 0, 2, 0)]
        [InlineData(0, 10, 0, 0.6, 0)]
        [InlineData(0, 0.2, 0, 0.2, 0.4)]
        public void Evapotranspiration_DrawsOnEachLayerInTurn(double wu, double wl, double eu, double el, double ed)
        {
            Evapotranspiration evapotranspiration = new Evapotranspiration();
            evapotranspiration.SetParameter(new Parameter());
            evapotranspiration.SetState(new State(EM: 5, WU: wu, WL: wl));
            evapotranspiration.Calculate();

            Assert.Equal(eu, evapotranspiration.EU, 9);
            Assert.Equal(el, evapotranspiration.EL, 9);
            Assert.Equal(ed, evapotranspiration.ED, 9);
        }

        [Fact]
        public void Runoff_GivesNoRunoffWithoutNetRain_AndEmptiesTheDeepLayerNoFurther()
        {
            Runoff runoff = new Runoff();
            runoff.SetParameter(new Parameter());
            // Losses EL 0.2 and ED 3.8 exceed the 0.2 and 2 held in the lower and deep layers. WD
            // and W are expected to stop at 0 rather than go negative.
            runoff.SetState(new State(EP: 4, EL: 0.2, ED: 3.8, WU: 0, WL: 0.2, WD: 2, W: 2.2));
            runoff.Calculate();

            Assert.Equal(0, runoff.R);
            Assert.Equal(0, runoff.RIM);
            Assert.Equal(0, runoff.WD);
            Assert.Equal(0, runoff.W, 9);
        }

        [Theory]
        [InlineData(10, 1.2918835513)]
        [InlineData(100, 40)]
        public void Runoff_FollowsThePartialAndTheFullCurve(double p, double r)
        {
            Runoff runoff = new Runoff();
            runoff.SetParameter(new Parameter());
            runoff.SetState(new State(P: p));
            runoff.Calculate();

            Assert.Equal(r, runoff.R, 9);
            // P 10 lands on the partial part of the curve and P 100 on the full part. RIM is
            // expected to be 1% of P in both cases.
            Assert.Equal(p * 0.01, runoff.RIM, 9);
        }

        [Fact]
        public void Runoff_OverflowsEachLayerDownward_AndCapsTheDeepLayer()
        {
            Runoff runoff = new Runoff();
            runoff.SetParameter(new Parameter());
            // The layers stay at 20, 80 and 20, and W rises from 100 to their sum, 120. The
            // remaining 50 − 20 = 30 of rain becomes R.
            runoff.SetState(new State(P: 50, WU: 20, WL: 80, WD: 20, W: 100));
            runoff.Calculate();

            Assert.Equal(30, runoff.R, 9);
            Assert.Equal(20, runoff.WU);
            Assert.Equal(80, runoff.WL);
            Assert.Equal(20, runoff.WD);
            Assert.Equal(120, runoff.W);
        }

        [Fact]
        public void Source_DrainsFreeWaterWithoutNetRain()
        {
            Source source = new Source();
            source.SetParameter(new Parameter());
            // With no net rain nothing runs off the surface. RI and RG each take 3.5 of the stored
            // 10, scaled by FR 0.5, and S keeps 10 − 3.5 − 3.5 = 3.
            source.SetState(new State(S0: 10, FR: 0.5));
            source.Calculate();

            Assert.Equal(0, source.RS);
            Assert.Equal(1.75, source.RI, 9);
            Assert.Equal(1.75, source.RG, 9);
            Assert.Equal(3, source.S, 9);
        }

        [Fact]
        public void Source_SplitsNetRainIntoPieces_AndKeepsTheWaterBalance()
        {
            Source source = new Source();
            source.SetParameter(new Parameter());
            // FR 0.5 equals R/PE = 6/12, and N 3 pieces of Q 4 cover PE 12. The last check is the
            // water balance: runoff plus free water kept on the area share equals R.
            source.SetState(new State(PE: 12, R: 6));
            source.Calculate();

            Assert.Equal(3, source.N);
            Assert.Equal(4, source.Q);
            Assert.Equal(0.5, source.FR);
            Assert.Equal(6, source.RS + source.RI + source.RG + source.S * source.FR, 9);
        }

        [Fact]
        public void Confluence_RescalesDailyCoefficientsToTheStep()
        {
            Confluence confluence = new Confluence();
            confluence.SetParameter(new Parameter());
            confluence.SetState(new State(dt: 12, F: 100));
            confluence.Calculate();

            // CSD is compared to three places only.
            Assert.Equal(0.316, confluence.CSD, 3);
            Assert.Equal(100 / 3.6 / 12, confluence.U, 9);
        }

        [Fact]
        public void Confluence_PassesSmallAreasThrough_AndLagsLargeOnesOnTheirPreviousOutflow()
        {
            Confluence confluence = new Confluence();
            confluence.SetParameter(new Parameter());
            // F 100 is expected to pass QT straight to QU. F 300 mixes 0.2 of the previous QU 5
            // with 0.8 of QT.
            confluence.SetState(new State(F: 100, RS: 10, QU: 5));
            confluence.Calculate();
            Assert.Equal(confluence.QT, confluence.QU);

            confluence.SetState(new State(F: 300, RS: 10, QU: 5));
            confluence.Calculate();
            Assert.Equal(0.2 * 5 + 0.8 * confluence.QT, confluence.QU, 9);
        }

        [Fact]
        public void Muskingum_RoutesThroughOneReachPerStepLengthOfKE()
        {
            Muskingum muskingum = new Muskingum();
            muskingum.SetParameter(new Parameter(KE: 48));
            // KE 48 over the 24-hour step gives two reaches. Starting from zero, each passes on
            // one sixth of its inflow, 10/6 then 10/36, and O2 is the last reach's outflow.
            muskingum.SetState(new State(QU: 10));
            muskingum.Calculate();

            Assert.Equal(2, muskingum.O.Length);
            Assert.Equal(10.0 / 6, muskingum.O[0], 9);
            Assert.Equal(10.0 / 36, muskingum.O[1], 9);
            Assert.Equal(muskingum.O[1], muskingum.O2);
        }

        [Fact]
        public void Muskingum_WithKEBelowTheStep_HandsTheInflowOn()
        {
            Muskingum muskingum = new Muskingum();
            muskingum.SetParameter(new Parameter(KE: 12));
            muskingum.SetState(new State(QU: 10));
            // With KE 12 below the step, the inflow 10 leaves as O2 unchanged.
            muskingum.Calculate();

            Assert.Equal(10, muskingum.O2);
        }
    }
}
