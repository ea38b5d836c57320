/*
 * Internal contract exposing a single parameterless FrameProcess step with no result.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols {


    internal interface ISerialDataProcess {

        void FrameProcess();

    }

}
