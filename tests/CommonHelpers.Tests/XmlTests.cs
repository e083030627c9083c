/*
 * Round-trips a Sample through CommonUtils' XML helpers, reads it back from both the string and
 * its UTF-8 bytes, and compares objects by their serialized form; a second test expects input
 * carrying a DTD to be refused.
 */
using System;
using System.Text;
using System.Xml;
using Xunit;

namespace CommonHelpers.Tests
{
    public class XmlTests
    {
        public class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void SerializedObjectsDeserializeAndCompare()
        {
            // Non-ASCII text plus & and < makes the round trip exercise escaping and character
            // encoding.
            var sample = new Sample { Name = "名前 & <値>", Count = 3 };

            string xml = CommonUtils.SerializeXmlString(sample);
            Sample fromString = CommonUtils.DeserializeXmlString<Sample>(xml);
            Sample fromBytes = CommonUtils.DeserializeXmlByteArray<Sample>(Encoding.UTF8.GetBytes(xml));

            Assert.Equal(sample.Name, fromString.Name);
            Assert.Equal(3, fromBytes.Count);
            Assert.Equal(0, CommonUtils.CompareAfterXmlSerialized(sample, fromString));
            // Differs only in Name, so a nonzero result shows Name takes part in the comparison.
            Assert.NotEqual(0, CommonUtils.CompareAfterXmlSerialized(sample, new Sample { Name = "other", Count = 3 }));
        }

        [Fact]
        public void DtdIsRefused()
        {
            string xml = "<?xml version=\"1.0\"?><!DOCTYPE Sample [<!ENTITY e \"x\">]><Sample><Name>&e;</Name></Sample>";

            var ex = Assert.Throws<InvalidOperationException>(() => CommonUtils.DeserializeXmlString<Sample>(xml));
            // The XML parse failure is expected as the inner exception.
            Assert.IsType<XmlException>(ex.InnerException);
        }
    }
}
