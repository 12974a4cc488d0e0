using System;
using System.IO;
using System.Runtime.Serialization;
using DormeTia;
using Xunit;

namespace Tests
{
    public class DormeTiaTests
    {
        [Fact]
        public void SecureSerializerRoundTripsAnElectrodeAndPlainReadRefusesIt()
        {
            // A unique file name; finally deletes the file even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");
            var electrode = new ElectrodeAttribute { Electorde_ID = "E-01", Rough_Count = 2, IsCylinderElectrode = true };
            try
            {
                SerializerHelper.SecureSerializeToFile(electrode, file);
                var back = SerializerHelper.SecureDeserializeFromFile<ElectrodeAttribute>(file);
                Assert.Equal("E-01", back.Electorde_ID);
                Assert.Equal(2, back.Rough_Count);
                Assert.True(back.IsCylinderElectrode);
                // The secure form must not open with the plain deserializer, which is expected to
                // throw rather than return an object.
                Assert.ThrowsAny<SerializationException>(() => SerializerHelper.DeserializeFromFile<ElectrodeAttribute>(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
