#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class ChatRoomServiceClient : System.ServiceModel.ClientBase<IChatRoomService>, IChatRoomService {
    
    public ChatRoomServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public string GetChatRooms() {
        return base.Channel.GetChatRooms();
    }
    
    public ChatRoomService.CompositeType GetDataUsingDataContract(ChatRoomService.CompositeType composite) {
        return base.Channel.GetDataUsingDataContract(composite);
    }
    
    public string CreatePersistentChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id) {
        return base.Channel.CreatePersistentChatRoom(adminGroupPath, memberGroupPath, spaceUrl, pool, category, id);
    }
    
    public void ReBindMemebersOfChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id) {
        base.Channel.ReBindMemebersOfChatRoom(adminGroupPath, memberGroupPath, spaceUrl, pool, category, id);
    }
    
    public void RemovePersistentChatRoom(string roomUrl) {
        base.Channel.RemovePersistentChatRoom(roomUrl);
    }
}
#pragma warning restore 1591
