using System;
using Xunit;
using renralio.math;

namespace brilarex.Tests
{
    public class renralio_tests
    {
        [Fact]
        public void fourier_finds_the_bin_of_a_sine()
        {
            const int points = 1024;
            c_curve_1d signal = new c_curve_1d(points);
            for (int i = 0; i < points; i++)
                signal.append(3.0 * Math.Sin(2 * Math.PI * 37 * i / points));

            c_curve_1d spectrum = c_fourier.analisys(signal, "", points, false);

            Assert.Equal(points, spectrum.count);
            Assert.Equal(3.0 * points / 2, spectrum[37], 6);
            Assert.Equal(3.0 * points / 2, spectrum[points - 37], 6);
            for (int k = 0; k < points / 2; k++)
                if (k != 37)
                    Assert.True(spectrum[k] < 1e-6);
        }
    }
}
