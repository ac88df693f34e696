/*
 * Round-trips SolverSettingsDto through ComponentSerialize's file save and load, and checks that
 * loading a stream without settings throws.
 */
using System;
using System.IO;
using System.Text;
using Telecom.Flowmeter.Common.Serialize;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The gas composition files (*.cmg) that the solver and sound-speed screens save and load.
    /// </summary>
    public class SolverDataFileTests
    {
        [Fact]
        public void SavedSettings_LoadBackUnchanged()
        {
            var saved = new SolverSettingsDto { VolumeCalcMethod = 3, HumidityType = 1, FractionCH4 = 0.95f, FractionN2 = 0.03f, PressureConst = 101.325f };
            // A GUID in "N" format names the temporary file, so concurrent runs cannot collide,
            // and finally deletes it even when an assertion fails.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cmg");
            try
            {
                ComponentSerialize.SaveSolverData(file, saved);
                var loaded = ComponentSerialize.LoadSolverData(file);

                Assert.Equal(saved.VolumeCalcMethod, loaded.VolumeCalcMethod);
                Assert.Equal(saved.HumidityType, loaded.HumidityType);
                // Floats are compared exactly, so the file must store them without losing
                // precision.
                Assert.Equal(saved.FractionCH4, loaded.FractionCH4);
                Assert.Equal(saved.FractionN2, loaded.FractionN2);
                Assert.Equal(saved.PressureConst, loaded.PressureConst);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileWithoutSettings_IsRefused()
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes("not a gas composition")))
            {
                // The stream overload lets malformed content be tested without a file, and such
                // content is refused with InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => ComponentSerialize.LoadSolverData(stream));
            }
        }
    }
}
