/*
 * Checks that device lists built through the Extend wrappers survive an XML round trip with their
 * values intact. RoundTrip writes a value to an in-memory string with XmlSerializer and reads it
 * back with the same serializer. Each test fills a wrapper, calls UpdateDeviceList, then
 * round-trips the list the wrapper exposes and inspects the copy.
 */
using System.IO;
using System.Xml.Serialization;
using ZenbeFen.Wgw.Pf.Serializable;
using Xunit;

namespace Tests
{
    public class SerializableTests
    {
        static T RoundTrip<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, value);
            // The copy is rebuilt only from the written XML, so any member the serializer skips
            // comes back at its default.
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void DeviceListBuiltThroughExtendReadsBackEqual()
        {
            DeviceListExtend extend = new DeviceListExtend();
            extend.AddDevice(new Device { LongTag = "TT-101", IOCard = 2, Channel = 3, Id = 7, Item = new ErrorType() });
            extend.UpdateDeviceList();

            DeviceList back = RoundTrip(extend.DeviceList);
            Assert.Single(back.Device);
            Assert.Equal("TT-101", back.Device[0].LongTag);
            Assert.Equal(3, back.Device[0].Channel);
            Assert.Equal(7u, back.Device[0].Id);
            // Item holds a derived type, so this checks that the concrete ErrorType is kept
            // through serialization.
            Assert.IsType<ErrorType>(back.Device[0].Item);
        }

        [Fact]
        public void InstrumentItemListBuiltThroughExtendReadsBackEqual()
        {
            InstrumentItemListExtend extend = new InstrumentItemListExtend();
            InstrumentItemType removed = new InstrumentItemType { Index = 9 };
            extend.AddDevice(new InstrumentItemType { Index = 1, IOCard = 4, ManufacturerId = 93, ManufacturerName = "maker" });
            extend.AddDevice(removed);
            // The second item is added and removed before UpdateDeviceList, so Assert.Single below
            // confirms only the first one remains.
            extend.RemoveDevice(removed);
            extend.UpdateDeviceList();

            InstrumentItemList back = RoundTrip(extend.List);
            Assert.Single(back.InstrumentItems);
            Assert.Equal(4, back.InstrumentItems[0].IOCard);
            Assert.Equal(93, back.InstrumentItems[0].ManufacturerId);
            Assert.Equal("maker", back.InstrumentItems[0].ManufacturerName);
        }
    }
}
