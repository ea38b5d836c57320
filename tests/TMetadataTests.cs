/*
 * Checks that looking up a contract by name gives its evox metadata tree, and that an unknown name
 * gives NotFound with no object. The constructor runs before every test and loads the metadata
 * folder that sits beside the test binaries. It then marks the evox product active for ETOBIX and
 * initialises that vendor, in that order.
 */
using System;
using System.IO;
using TMetadata;
using TOPBase;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// Sharing this collection with the other test classes that load metadata makes xUnit run them
    /// one after another rather than in parallel, since they all call the same static
    /// TMetadataManager.
    /// </summary>
    [Collection("TMetadata")]
    public class TMetadataTests
    {
        // The metadata is loaded the way TConnectionManager.InitMeta does, from the run folder.
        public TMetadataTests()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "OP", "Metadata", "trunk");
            // Each of the three setup calls must return eOK, so a missing metadata folder fails
            // the test here rather than in a later lookup.
            Assert.Equal(TStatus.eOK, TMetadataManager.Initialize(path, null));
            Assert.Equal(TStatus.eOK, TMetadataManager.SetVendorProductActive(TProtocolType.ETOBIX, -1, "evox"));
            Assert.Equal(TStatus.eOK, TMetadataManager.InitVendor(TProtocolType.ETOBIX, -1));
        }

        [Fact]
        public void ContractGivesItsEvoxMetadata()
        {
            IMetadata md;
            Assert.Equal(TStatus.Ok, TMetadataManager.Get("melremex:fileTransferReq_v2", out md));

            // IsAssignableFrom returns the object already cast, so the evox members can be read
            // without a separate cast.
            IEvoxMetadata contract = Assert.IsAssignableFrom<IEvoxMetadata>(md);
            Assert.Equal("melremex:fileTransferReq_v2", contract.ContractName);
            Assert.Equal("obj", contract.ElementTypeName);
            Assert.Equal("int", contract.GetChildByName("size").ElementTypeName);
        }

        [Fact]
        public void UnknownContractIsNotFound()
        {
            IMetadata md;
            Assert.Equal(TStatus.NotFound, TMetadataManager.Get("melremex:noSuchContract_v1", out md));
            // On NotFound the out parameter is expected to come back null, not left holding an
            // older object.
            Assert.Null(md);
        }
    }
}
