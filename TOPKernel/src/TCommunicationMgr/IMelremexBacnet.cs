/*
 * Gets type tags and per-type instance tags from a device, either in one call or by creating a
 * command and then decoding that command into a result object.
 */
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    public interface IMelremexBacnet
    {
        TypeTagsResult GetTypeTags(int a_deviceId);
        InstanceTagsResult GetInstanceTags(int a_deviceId, int a_type);

        TCommand CreateGetTypeTagsCommand(int a_deviceId);
        TCommand CreateGetInstanceTagsCommand(int a_deviceId, int a_type);

        TypeTagsResult DecodeTypeTags(TCommand a_cmd);
        InstanceTagsResult DecodeInstanceTags(TCommand a_cmd);
    }
}
