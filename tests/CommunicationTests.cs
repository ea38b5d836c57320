/*
 * Tests the oBIX link against a StubController that serves stubs/uc600.xml over HTTP on a loopback
 * port. A collection fixture starts one stub, takes the link from
 * TConnectionManager.UniqueInstance and adds the stub as a device. Every class in the "TMetadata"
 * collection gets that same fixture instance, and xUnit disposes it after the collection's last
 * test. Each test builds TSmartData keyed by "/evox/..." paths, runs a command through the shared
 * link, and checks the result against the stub's own state through GetValue, Find or Files. Values
 * written by one test stay in the shared stub for the tests that run after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BrilaLio;
using ControllerStub;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel;
using TOPKernel.TCommunicationMgr;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// The stand-in controller on a free 127.0.0.1 port, shared by every test class of the
    /// "TMetadata" collection, and the oBIX link TConnectionManager makes (metadata from
    /// Plugins/OP/Metadata/trunk, TCommunicationManager with the ProtocolPlugins table naming
    /// Plugins/OP/ToBIX.dll, CreateLink(ETOBIX)), with the stand-in added as a device.
    /// </summary>
    public class StubControllerFixture : IDisposable
    {
        public StubController Stub { get; private set; }
        /// <summary>
        /// Read from the static UniqueInstance rather than created here, so every user of the
        /// fixture talks through this one link object.
        /// </summary>
        public ILink Link { get; private set; }

        /// <summary>
        /// The stub must be started before AddDevice, because AddDevice fetches the lobby over
        /// HTTP. The constructor asserts eOK, so if AddDevice fails, fixture creation fails and so
        /// does every test in the collection.
        /// </summary>
        public StubControllerFixture()
        {
            // The XML is looked up under the test assembly's output folder, so the stubs folder
            // has to be copied there at build time.
            Stub = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc600.xml"), FreePort());
            Stub.Start();
            Link = OPSupport.TConnectionManager.UniqueInstance.Link;
            TSmartValue lobby;
            bool binary;
            // The cast throws InvalidCastException if the link does not implement the device
            // interface. The device is registered under the "/evox/" base with a trailing slash,
            // and later tests repeat that same URI form.
            Assert.Equal(TStatus.eOK, ((IMelremexObix)Link).AddDevice(new TEvoxURI(Server + "/evox/"), out lobby, out binary));
        }

        /// <summary>
        /// The result has no trailing slash, so callers append "/evox/..." themselves;
        /// TSmartData.InstanceURI uses it bare.
        /// </summary>
        public string Server { get { return "http://" + Stub.Address; } }

        /// <summary>
        /// Binding to port 0 makes the OS assign a free port. The port is read from the bound
        /// endpoint, and the listener is stopped so the stub can bind that port itself.
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Only the stub is stopped; the device stays added to the link.
        /// </summary>
        public void Dispose()
        {
            Stub.Stop();
        }
    }

    /// <summary>
    /// The name ties [Collection("TMetadata")] classes to one shared StubControllerFixture. xUnit
    /// runs the classes of one collection one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("TMetadata")]
    public class TMetadataCollection : ICollectionFixture<StubControllerFixture>
    {
    }

    [Collection("TMetadata")]
    public class CommunicationTests
    {
        private readonly StubControllerFixture m_Fixture;
        private readonly StubController m_Stub;

        public CommunicationTests(StubControllerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
            m_Stub = a_Fixture.Stub;
        }

        /// <summary>
        /// Each path is added with a null value, which marks it as an entry the command should fill
        /// in. InstanceURI is the bare server, because the paths already carry "/evox/". For
        /// example, Data("/evox/about/productName/") gives one empty entry.
        /// </summary>
        private TSmartData Data(params string[] a_Paths)
        {
            TSmartData data = TSmartDataFactory.CreateSmartData();
            data.InstanceURI = new TEvoxURI(m_Fixture.Server);
            foreach (string path in a_Paths)
            {
                data.AddSmartValue(path, null);
            }
            return data;
        }

        /// <summary>
        /// NoEcho is set only when the created command is a TWriteCommand; for reads a_NoEcho is
        /// ignored. All paths of a_Data go in as one item, which is how a several-path read or
        /// write reaches the controller as one batch.
        /// </summary>
        private TStatus Run(TCommand.CommandType a_Type, TSmartData a_Data, bool a_NoEcho = false)
        {
            TCommand command = m_Fixture.Link.CreateCommand(a_Type);
            if (command is TWriteCommand)
            {
                ((TWriteCommand)command).NoEcho = a_NoEcho;
            }
            command.AddItem(a_Data);
            return command.Execute();
        }

        /// <summary>
        /// The contract name is built by prefixing "obix:". For example, Value("real", 22.5)
        /// creates an "obix:real" value holding 22.5.
        /// </summary>
        private static TSmartValue Value(string a_Type, object a_Value)
        {
            TSmartValue sv = TSmartValueFactory.CreateSmartValue("obix:" + a_Type);
            sv.SetValue(a_Value);
            return sv;
        }

        [Fact]
        public void AddDeviceReadsTheLobby()
        {
            TSmartValue lobbySV;
            bool binary;
            // The fixture already added this URI, so this checks that adding it again still
            // returns eOK. The default stub is not in binary mode, hence binary is false.
            Assert.Equal(TStatus.eOK, ((IMelremexObix)m_Fixture.Link).AddDevice(new TEvoxURI(m_Fixture.Server + "/evox/"), out lobbySV, out binary));
            Assert.False(binary);
            // Each of these five lobby children must exist in the stub and appear in the lobby
            // value that AddDevice returned.
            foreach (string child in new[] { "about", "batch", "fileService", "config", "point" })
            {
                Assert.NotNull(m_Stub.Find("/evox/" + child + "/"));
                Assert.True(lobbySV.Contains(child), child);
            }
            // The hrefs the batch and file commands post to come from this lobby.
            var lobby = new TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TObixLobby(lobbySV, m_Fixture.Server + "/evox/");
            Assert.Equal((string)m_Stub.Find("/evox/batch/").Attribute("href"), lobby.BatchHref);
            Assert.Equal((string)m_Stub.Find("/evox/fileService/").Attribute("href"), lobby.FileServicesHref);
            TSmartValue device;
            // Assert.Same checks reference identity: GetDevice must return the very object
            // AddDevice handed out, not a fresh read.
            Assert.Equal(TStatus.eOK, ((IMelremexObix)m_Fixture.Link).GetDevice(new TEvoxURI(m_Fixture.Server + "/evox/"), out device, out binary));
            Assert.Same(lobbySV, device);
        }

        [Fact]
        public void ReadBringsBackTheControllersValue()
        {
            TSmartData data = Data("/evox/about/productName/");
            Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_READ, data));
            // A single path, so this checks the plain read, not the batch one; the stub's stored
            // string is the expected value.
            Assert.Equal(m_Stub.GetValue("/evox/about/productName/"), data.GetSmartValue("/evox/about/productName/").GetValue());
        }

        [Fact]
        public void ReadOfAPathTheControllerLacksFails()
        {
            // A single read: the controller answers 404 with an err.
            TSmartData single = Data("/evox/point/ai/99/");
            // This guard makes sure the 404 really comes from a missing node, not from a stub file
            // that happens to contain it.
            Assert.Null(m_Stub.Find("/evox/point/ai/99/"));
            Assert.Equal(TStatus.CommunicationError, Run(TCommand.CommandType.CT_READ, single));

            // In a batch the err comes back in the BatchOut and marks that value only.
            TSmartData batch = Data("/evox/point/ai/99/", "/evox/point/ai/1/name/");
            // The command as a whole succeeds even though one of its two paths is missing.
            Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_READ, batch));
            TSmartValue missing = batch.GetSmartValue("/evox/point/ai/99/");
            // The test accepts either way of reporting the failure: the value replaced by a
            // TSmartError, or the value carrying an Error.
            Assert.True(missing is TSmartError || missing.Error != null);
            Assert.Equal(m_Stub.GetValue("/evox/point/ai/1/name/"), batch.GetSmartValue("/evox/point/ai/1/name/").GetValue());
        }

        [Fact]
        public void WriteStoresTheValueWithAndWithoutEcho()
        {
            TSmartData echo = Data();
            echo.AddSmartValue("/evox/config/bacnet_global/location/", Value("str", "Room 101"));
            Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_WRITE, echo));
            Assert.Equal("Room 101", m_Stub.GetValue("/evox/config/bacnet_global/location/"));
            // a_NoEcho defaults to false, so the controller's answer is written back into the
            // data, and the entry reads "Room 101" afterwards.
            Assert.Equal("Room 101", echo.GetSmartValue("/evox/config/bacnet_global/location/").GetValue());

            TSmartData noEcho = Data();
            TSmartValue sent = Value("real", 22.5);
            noEcho.AddSmartValue("/evox/point/av/1/value/", sent);
            Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_WRITE, noEcho, true));
            // The stub stores text, so it is parsed with the invariant culture to compare with
            // 22.5 whatever the machine's decimal separator.
            Assert.Equal(22.5, double.Parse(m_Stub.GetValue("/evox/point/av/1/value/"), System.Globalization.CultureInfo.InvariantCulture));
            // With NoEcho the entry's metadata ends up with the obix:Nil contract, as asserted,
            // rather than the "obix:real" that was sent.
            Assert.Equal("obix:Nil", ((IEvoxMetadata)noEcho.GetSmartValue("/evox/point/av/1/value/").Metadata).ContractName);
        }

        [Fact]
        public void BatchReadsAndWritesSeveralValuesInOneRequest()
        {
            // Four paths of different types in one read. Each result is compared as its own CLR
            // type: double for the real, bool for the binary, an integer for the multistate, and a
            // string for the name.
            TSmartData read = Data("/evox/point/ai/1/value/", "/evox/point/bi/1/value/", "/evox/point/mv/1/value/", "/evox/about/serverName/");
            Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_READ, read));
            Assert.Equal(double.Parse(m_Stub.GetValue("/evox/point/ai/1/value/"), System.Globalization.CultureInfo.InvariantCulture), read.GetSmartValue("/evox/point/ai/1/value/").GetValue());
            Assert.Equal(bool.Parse(m_Stub.GetValue("/evox/point/bi/1/value/")), read.GetSmartValue("/evox/point/bi/1/value/").GetValue());
            // Convert.ToInt32 is used so the check holds whichever integer type the read returns
            // for the multistate value.
            Assert.Equal(int.Parse(m_Stub.GetValue("/evox/point/mv/1/value/")), Convert.ToInt32(read.GetSmartValue("/evox/point/mv/1/value/").GetValue()));
            Assert.Equal(m_Stub.GetValue("/evox/about/serverName/"), read.GetSmartValue("/evox/about/serverName/").GetValue());

            TSmartData write = Data();
            write.AddSmartValue("/evox/point/bv/1/value/", Value("bool", true));
            write.AddSmartValue("/evox/point/av/2/name/", Value("str", "Heat"));
            Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_WRITE, write));
            // The stub keeps the written bool as lower-case "true" text.
            Assert.Equal("true", m_Stub.GetValue("/evox/point/bv/1/value/"));
            Assert.Equal("Heat", m_Stub.GetValue("/evox/point/av/2/name/"));
            Assert.Equal(true, write.GetSmartValue("/evox/point/bv/1/value/").GetValue());

            // A composite command goes through the same batch op: a read, a write and an operation.
            TCompositeCommand composite = (TCompositeCommand)m_Fixture.Link.CreateCommand(TCommand.CommandType.CT_COMPOSITE);
            // Only the server root is set here; each added command below carries its own
            // "/evox/..." path.
            composite.URI = new TEvoxURI(m_Fixture.Server);
            TSmartValue unitName = Value("str", "");
            composite.AddReadCommand("/evox/about/unitName/", unitName);
            composite.AddWriteCommand("/evox/config/bacnet_global/description/", Value("str", "AHU"));
            // The "make" operation on the bo collection is expected to create bo/2 in the stub,
            // which the last assertion checks. The input is an obix:Nil value and the third
            // argument is null.
            composite.AddOperationCommand("/evox/point/bo/make/", TSmartValueFactory.CreateSmartValue("obix:Nil"), null);
            Assert.Equal(TStatus.eOK, composite.Execute());
            // Output index 0 is compared with the read, which was the first command added to the
            // composite.
            Assert.Equal(m_Stub.GetValue("/evox/about/unitName/"), composite.GetOutputSmartValue(0).GetValue());
            Assert.Equal("AHU", m_Stub.GetValue("/evox/config/bacnet_global/description/"));
            Assert.NotNull(m_Stub.Find("/evox/point/bo/2/"));
        }

        [Fact]
        public void OperationIsPerformedByTheController()
        {
            TOperationCommand operation = (TOperationCommand)m_Fixture.Link.CreateCommand(TCommand.CommandType.CT_OPERATION);
            // The operation URI is the full server plus operation path, unlike reads, which split
            // it between InstanceURI and the paths.
            operation.URI = new TEvoxURI(m_Fixture.Server + "/evox/point/ai/makeInstance/");
            operation.InputValue = Value("int", 7);
            Assert.Equal(TStatus.eOK, operation.Execute());
            Assert.NotNull(m_Stub.Find("/evox/point/ai/7/"));
            // After the operation the stub holds ai/7, and the operation's output carries a "name"
            // child equal to that new instance's stored name.
            Assert.Equal(m_Stub.GetValue("/evox/point/ai/7/name/"), operation.OutputValue.GetSmartValue("name").GetValue());
        }

        [Fact]
        public void BinaryControllerTakesAWriteAndAnswersTheNextRead()
        {
            // A second stub, in binary mode and on its own port. It is not part of the fixture, so
            // it is added to the shared link here and stopped in the finally block.
            StubController stub = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc600.xml"), StubControllerFixture.FreePort()) { Binary = true };
            stub.Start();
            try
            {
                TSmartValue lobby;
                bool binary;
                Assert.Equal(TStatus.eOK, ((IMelremexObix)m_Fixture.Link).AddDevice(new TEvoxURI("http://" + stub.Address + "/evox/"), out lobby, out binary));
                Assert.True(binary);
                TSmartData write = TSmartDataFactory.CreateSmartData();
                write.InstanceURI = new TEvoxURI("http://" + stub.Address);
                write.AddSmartValue("/evox/point/av/1/value/", Value("real", 23.5));
                // Run goes through the same shared link, and the InstanceURI selects this binary
                // stub rather than the fixture's stub.
                Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_WRITE, write));
                // The stub stores the written real as the text "23.5".
                Assert.Equal("23.5", stub.GetValue("/evox/point/av/1/value/"));

                TSmartData read = TSmartDataFactory.CreateSmartData();
                read.InstanceURI = write.InstanceURI;
                read.AddSmartValue("/evox/about/productName/", null);
                Assert.Equal(TStatus.eOK, Run(TCommand.CommandType.CT_READ, read));
                Assert.Equal(stub.GetValue("/evox/about/productName/"), read.GetSmartValue("/evox/about/productName/").GetValue());
            }
            finally
            {
                // The stub stops even when an assertion fails, though the device stays added to
                // the link.
                stub.Stop();
            }
        }

        [Fact]
        public void FileWrittenToTheControllerReadsBack()
        {
            byte[] content = Encoding.ASCII.GetBytes("program body");
            TWriteFileCommand write = (TWriteFileCommand)m_Fixture.Link.CreateCommand(TCommand.CommandType.CT_WRITE_FILE);
            // The target is given in parts: the server root, the file name, and the location
            // folder. The stub records the file under "tgp/prog.bc", without a leading slash.
            write.FileURI = new TEvoxURI(m_Fixture.Server);
            write.FilePath = "prog.bc";
            write.Location = "/tgp/";
            write.DataStream = new MemoryStream(content);
            // Set to 0 so the upload runs without the delay the property names.
            write.MillisecondDelay = 0;
            Assert.Equal(TStatus.eOK, write.Execute());
            Assert.Equal(content, m_Stub.Files["tgp/prog.bc"]);

            TReadFileCommand read = (TReadFileCommand)m_Fixture.Link.CreateCommand(TCommand.CommandType.CT_READ_FILE);
            read.FileURI = new TEvoxURI(m_Fixture.Server);
            read.FilePath = "prog.bc";
            // The read sets no Location and writes into a fresh MemoryStream. The test expects it
            // to return exactly the bytes just written.
            read.DataStream = new MemoryStream();
            Assert.Equal(TStatus.eOK, read.Execute());
            Assert.Equal(content, read.DataStream.ToArray());
        }
    }
}
