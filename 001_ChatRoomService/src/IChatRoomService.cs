/*
 * Declares the WCF service contract that ChatRoomService implements: listing rooms, creating a
 * room with its add-in and groups, rebinding groups, removing a room by its pool\id identity, and
 * a data-contract test operation.
 */
using System.ServiceModel;

namespace ChatRoomService
{
    [ServiceContract]
    public interface IChatRoomService
    {
        [OperationContract]
        string GetChatRooms();

        [OperationContract]
        CompositeType GetDataUsingDataContract(CompositeType composite);

        [OperationContract]
        string CreatePersistentChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id);

        [OperationContract]
        void ReBindMemebersOfChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id);

        [OperationContract]
        void RemovePersistentChatRoom(string roomUrl);
    }
}
