/*
 * Serializes a smart value as oBIX XML onto a stream supplied by the caller. Both overloads choose
 * an encoder by the element type name in the value's IEvoxMetadata and encode the value as a
 * facet; the second overload also passes includeHref to the encoder. The stream stays open for the
 * caller. The returned status comes from the encoder, or stays UNSUCCESSFUL when the metadata or
 * the encoder is missing.
 */
using System;
using System.Xml;
using TOPBase;
using TObjectModel.TObjectMgr;
using System.IO;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;
using TMetadata;


namespace OPSupport
{
    public class TObixEncoder
    {

        public static TStatus EncodeWriteRequest(Stream a_WriteSteram, TSmartValue a_SV)
        {
            TStatus lStatus = TStatus.UNSUCCESSFUL;
            // A null input throws before any writer is created, so nothing reaches the stream.
            if (a_SV == null)
            {
                throw new ArgumentNullException("a_SV");
            }
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                // Because CloseOutput is false, closing the writer below leaves a_WriteSteram
                // open; the XML declaration is omitted, so only the element markup is written.
                xmlWriterSettings.CloseOutput = false;
                xmlWriterSettings.OmitXmlDeclaration = true;
                XmlWriter lWriter = XmlWriter.Create(a_WriteSteram, xmlWriterSettings);
                if (lWriter != null)
                {
                    // Metadata that is not IEvoxMetadata skips encoding entirely, and the method
                    // returns UNSUCCESSFUL.
                    IEvoxMetadata lEvoxMetaData = a_SV.Metadata as IEvoxMetadata;
                    if (lEvoxMetaData != null)
                    {
                        TObixEncoderDecoder lEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(lEvoxMetaData.ElementTypeName);
                        if (lEncoderDecoder != null)
                        {
                            TObixEncodeParameters lParams = new TObixEncodeParameters();
                            lParams.EncodeIsFacet = true;
                            lStatus = lEncoderDecoder.Encode(lWriter, a_SV, lParams);
                            // Flush pushes any buffered XML into the stream before Close releases
                            // the writer.
                            lWriter.Flush();
                            lWriter.Close();
                        }
                    }
                }

            }
            catch (XmlException e)
            {
                // Only XmlException is caught here and reported as INVALID_PARAMETER; other
                // exceptions, such as stream I/O failures, propagate to the caller.
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                lStatus = TStatus.INVALID_PARAMETER;
            }
            return lStatus;
        }

        public static TStatus EncodeWriteRequest(Stream a_WriteSteram, TSmartValue a_SV, bool includeHref)
        {
            TStatus lStatus = TStatus.UNSUCCESSFUL;
            if (a_SV == null)
            {
                throw new ArgumentNullException("a_SV");
            }

            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.CloseOutput = false;
                xmlWriterSettings.OmitXmlDeclaration = true;
                XmlWriter lWriter = XmlWriter.Create(a_WriteSteram, xmlWriterSettings);
                if (lWriter != null)
                {
                    IEvoxMetadata lEvoxMetaData = a_SV.Metadata as IEvoxMetadata;
                    if (lEvoxMetaData != null)
                    {
                        TObixEncoderDecoder lEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(lEvoxMetaData.ElementTypeName);
                        if (lEncoderDecoder != null)
                        {
                            TObixEncodeParameters lParams = new TObixEncodeParameters();
                            lParams.EncodeIsFacet = true;
                            // Identical to the overload above except that includeHref is passed
                            // on, so the encoder decides whether an href is written.
                            lStatus = lEncoderDecoder.Encode(lWriter, a_SV, lParams, includeHref);
                            lWriter.Flush();
                            lWriter.Close();
                            
                        }
                    }
                }

            }
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                lStatus = TStatus.INVALID_PARAMETER;
            }
            return lStatus;
        }
    }
}
