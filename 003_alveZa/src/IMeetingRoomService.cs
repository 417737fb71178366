using System;
using System.ServiceModel;

[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "2.0.0.0")]
[ServiceContract(ConfigurationName = "IMeetingRoomService")]
public interface IMeetingRoomService
{

    [OperationContract(Action = "http://tempuri.org/IMeetingRoomService/GetData", ReplyAction = "http://tempuri.org/IMeetingRoomService/GetDataResponse")]
    string GetData(int value);

    [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IMeetingRoomService/GetData", ReplyAction = "http://tempuri.org/IMeetingRoomService/GetDataResponse")]
    IAsyncResult BeginGetData(int value, AsyncCallback callback, object asyncState);

    string EndGetData(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IMeetingRoomService/GetDataUsingDataContract", ReplyAction = "http://tempuri.org/IMeetingRoomService/GetDataUsingDataContractResponse")]
    MeetingRoomService.CompositeType GetDataUsingDataContract(MeetingRoomService.CompositeType composite);

    [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IMeetingRoomService/GetDataUsingDataContract", ReplyAction = "http://tempuri.org/IMeetingRoomService/GetDataUsingDataContractResponse")]
    IAsyncResult BeginGetDataUsingDataContract(MeetingRoomService.CompositeType composite, AsyncCallback callback, object asyncState);

    MeetingRoomService.CompositeType EndGetDataUsingDataContract(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IMeetingRoomService/CreateFiveYearMeeting", ReplyAction = "http://tempuri.org/IMeetingRoomService/CreateFiveYearMeetingResponse")]
    string CreateFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP);

    [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IMeetingRoomService/CreateFiveYearMeeting", ReplyAction = "http://tempuri.org/IMeetingRoomService/CreateFiveYearMeetingResponse")]
    IAsyncResult BeginCreateFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, AsyncCallback callback, object asyncState);

    string EndCreateFiveYearMeeting(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IMeetingRoomService/RemoveFiveYearMeeting", ReplyAction = "http://tempuri.org/IMeetingRoomService/RemoveFiveYearMeetingResponse")]
    void RemoveFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId);

    [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IMeetingRoomService/RemoveFiveYearMeeting", ReplyAction = "http://tempuri.org/IMeetingRoomService/RemoveFiveYearMeetingResponse")]
    IAsyncResult BeginRemoveFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId, AsyncCallback callback, object asyncState);

    void EndRemoveFiveYearMeeting(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IMeetingRoomService/IsMeetingActived", ReplyAction = "http://tempuri.org/IMeetingRoomService/IsMeetingActivedResponse")]
    bool IsMeetingActived(string sip, string lyncServer, string userName, string password, string domain, string meetingId);

    [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IMeetingRoomService/IsMeetingActived", ReplyAction = "http://tempuri.org/IMeetingRoomService/IsMeetingActivedResponse")]
    IAsyncResult BeginIsMeetingActived(string sip, string lyncServer, string userName, string password, string domain, string meetingId, AsyncCallback callback, object asyncState);

    bool EndIsMeetingActived(IAsyncResult result);
}
