using System;
using System.ServiceModel;

[ServiceContract(ConfigurationName = "IChatRoomService")]
[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
public interface IChatRoomService
{

    [OperationContract(Action = "http://tempuri.org/IChatRoomService/GetChatRooms", ReplyAction = "http://tempuri.org/IChatRoomService/GetChatRoomsResponse")]
    string GetChatRooms();

    [OperationContract(Action = "http://tempuri.org/IChatRoomService/GetDataUsingDataContract", ReplyAction = "http://tempuri.org/IChatRoomService/GetDataUsingDataContractResponse")]
    ChatRoomService.CompositeType GetDataUsingDataContract(ChatRoomService.CompositeType composite);

    [OperationContract(Action = "http://tempuri.org/IChatRoomService/CreatePersistentChatRoom", ReplyAction = "http://tempuri.org/IChatRoomService/CreatePersistentChatRoomResponse")]
    string CreatePersistentChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id);

    [OperationContract(Action = "http://tempuri.org/IChatRoomService/ReBindMemebersOfChatRoom", ReplyAction = "http://tempuri.org/IChatRoomService/ReBindMemebersOfChatRoomResponse")]
    void ReBindMemebersOfChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id);

    [OperationContract(Action = "http://tempuri.org/IChatRoomService/RemovePersistentChatRoom", ReplyAction = "http://tempuri.org/IChatRoomService/RemovePersistentChatRoomResponse")]
    void RemovePersistentChatRoom(string roomUrl);
}
