/*
 * Builds smart values from metadata contracts and checks their type, state and conversion rules.
 * The same metadata load as the other metadata tests runs in the constructor. Later tests cover
 * the TSmartData container, which holds values by relative URI and deep copies, and integer
 * subtraction.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// Runs serially with the other classes in this collection, because every constructor
    /// reinitialises the static TMetadataManager.
    /// </summary>
    [Collection("TMetadata")]
    public class TObjectModelTests
    {
        // The metadata is loaded the way TConnectionManager.InitMeta does, from the run folder.
        public TObjectModelTests()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "OP", "Metadata", "trunk");
            Assert.Equal(TStatus.eOK, TMetadataManager.Initialize(path, null));
            Assert.Equal(TStatus.eOK, TMetadataManager.SetVendorProductActive(TProtocolType.ETOBIX, -1, "evox"));
            Assert.Equal(TStatus.eOK, TMetadataManager.InitVendor(TProtocolType.ETOBIX, -1));
        }

        [Fact]
        public void ContractGivesValueTreeWithItsMembers()
        {
            // The Lobby contract gives an OBJECT value whose members are created from the
            // contract, each starting in VALUE_DEFAULT state before any set.
            TSmartValue lobby = TSmartValueFactory.CreateSmartValue("obix:Lobby");

            Assert.Equal(TBACnetDataType.OBJECT, lobby.IntrinsicDataType);
            Assert.IsType<TSmartString>(lobby.GetSmartValue("about"));
            Assert.Equal(TBACnetDataType.REF, lobby.GetSmartValue("about").IntrinsicDataType);
            Assert.Equal(TSmartValue.TPropertyStatus.VALUE_DEFAULT, lobby.GetSmartValue("about").State);
            // An unknown member name and an unknown contract name both throw TNotFoundException
            // rather than returning null.
            Assert.Throws<TNotFoundException>(() => lobby.GetSmartValue("nope"));
            Assert.Throws<TNotFoundException>(() => TSmartValueFactory.CreateSmartValue("obix:NoSuchContract"));
        }

        [Fact]
        public void RealConvertsWithInvariantCultureAndRefusesBadValue()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as decimal separator, so "12.5" only reads as 12.5 if
            // the conversion ignores the thread culture. The saved culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                TSmartValue real = TSmartValueFactory.CreateSmartValue("obix:real");
                Assert.IsType<TSmartDouble>(real);

                real.SetValue("12.5");
                Assert.Equal(12.5, real.GetValue());
                // A successful SetValue marks the value Dirty.
                Assert.True(real.Dirty);

                Assert.Throws<ArgumentException>(() => real.SetValue(new object()));
                // A value that cannot convert throws ArgumentException and leaves the earlier 12.5
                // unchanged.
                Assert.Equal(12.5, real.GetValue());

                // Double and Float primitives both give TSmartDouble, and IsFloat is what tells
                // them apart.
                Assert.False(((TSmartDouble)TSmartValueFactory.CreateSmartValuePrimitive(TDataType.Double)).IsFloat);
                Assert.True(((TSmartDouble)TSmartValueFactory.CreateSmartValuePrimitive(TDataType.Float)).IsFloat);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void SmartDataHoldsValuesByRelativeUriUnderItsInstanceUri()
        {
            TSmartData data = TSmartDataFactory.CreateSmartData();
            data.InstanceURI = new TEvoxURI("http://127.0.0.1/evox/config/point_1/");
            TSmartValue value = TSmartValueFactory.CreateSmartValue("obix:real");
            value.SetValue(3.0);

            data.AddSmartValue("out/value", value);

            Assert.Same(value, data.GetSmartValue("out/value"));
            // Adding the value to the container sets its RelativeURI to the key used.
            Assert.Equal("out/value", value.RelativeURI);
            // A missing key gives null here, unlike TSmartValue.GetSmartValue, which throws.
            Assert.Null(data.GetSmartValue("out/other"));
            Assert.Equal(1, data.PropertyCount);

            TSmartData copy = data.DeepCopy();
            Assert.Equal(data.InstanceURI.ToString(), copy.InstanceURI.ToString());
            Assert.Equal(3.0, copy.GetSmartValue("out/value").GetValue());
            // DeepCopy makes new value objects that carry the same data.
            Assert.NotSame(value, copy.GetSmartValue("out/value"));

            data.Error = new TSmartError();
            data.Error.SetError(2, 31, TSmartError.ErrorType.Error);
            // The error object is copied with the data as well, keeping its code of 31.
            Assert.Equal(31, data.DeepCopy().Error.ErrorCode);

            Assert.True(data.RemoveSmartValue("out/value"));
            // A second remove of the same key returns false instead of throwing.
            Assert.False(data.RemoveSmartValue("out/value"));
        }

        [Fact]
        public void IntegerSubtractTakesTheArgumentFromTheValue()
        {
            TSmartValue unsigned = new TSmartUnsignedInteger();
            unsigned.SetValue(10u);
            // Subtract returns value minus argument, 10 - 3 = 7. Each test expects the result in
            // the value's own type: uint for the unsigned value, int for the signed one.
            Assert.Equal(7u, unsigned.Subtract(3));
            TSmartValue signed = new TSmartInteger();
            signed.SetValue(10);
            Assert.Equal(7, signed.Subtract(3));
        }
    }
}
