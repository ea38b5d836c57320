/*
 * Checks a parameter set through a small three-parameter subclass: one test saves changed values
 * as XML to a string and loads them into a fresh instance, and the other expects bad values,
 * unknown names and foreign XML to be refused.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Xml;
using BrilaLio;
using Xunit;

namespace TTU.Tests
{
    public class BrilaLioTests
    {
        /// <summary>
        /// Declares three typed parameters with defaults, and ParameterNames returns the same three
        /// names.
        /// </summary>
        class LinkParameters : TComponentParameters
        {
            public LinkParameters() : base("Link")
            {
                Add("Address", new ParameterBlock("Address", IPAddress.Loopback, typeof(IPAddress)));
                Add("Port", new ParameterBlock("Port", 80, typeof(int)));
                Add("Name", new ParameterBlock("Name", "link", typeof(string)));
            }
            public override ReadOnlyCollection<string> ParameterNames
            {
                get { return new ReadOnlyCollection<string>(new[] { "Address", "Port", "Name" }); }
            }
        }

        [Fact]
        public void ParametersSavedAsXmlReadBack()
        {
            var saved = new LinkParameters();
            Assert.True(saved.SetParameter("Address", "127.0.0.2"));
            Assert.True(saved.SetParameter("Port", "8080"));
            // Setting Name to null is expected to succeed yet keep the default, since the loaded
            // copy reads back "link".
            Assert.True(saved.SetParameter("Name", null));
            var sw = new StringWriter();
            using (var w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
                Assert.True(saved.Save(w));

            var loaded = new LinkParameters();
            Assert.True(loaded.Load(XmlReader.Create(new StringReader(sw.ToString()))));
            Assert.Equal(IPAddress.Parse("127.0.0.2"), loaded.GetParameter("Address"));
            Assert.Equal(8080, loaded.GetAsInt("Port"));
            Assert.Equal("link", loaded.GetParameter("Name"));
        }

        [Fact]
        public void BadValuesAreRefusedAsTheCodeSays()
        {
            var p = new LinkParameters();
            // Text that does not parse as an int must be refused and leave the default 80 in
            // place.
            Assert.False(p.SetParameter("Port", "eighty"));
            Assert.Equal(80, p.GetAsInt("Port"));
            // An unknown name throws instead of returning false.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => p.SetParameter("Nope", 1));
            // XML rooted at Other rather than Link is expected to fail to load.
            Assert.False(p.Load(XmlReader.Create(new StringReader("<Other/>"))));
        }
    }
}
