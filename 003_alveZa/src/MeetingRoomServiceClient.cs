#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "2.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class MeetingRoomServiceClient : System.ServiceModel.ClientBase<IMeetingRoomService>, IMeetingRoomService {
    
    private BeginOperationDelegate onBeginGetDataDelegate;
    
    private EndOperationDelegate onEndGetDataDelegate;
    
    private System.Threading.SendOrPostCallback onGetDataCompletedDelegate;
    
    private BeginOperationDelegate onBeginGetDataUsingDataContractDelegate;
    
    private EndOperationDelegate onEndGetDataUsingDataContractDelegate;
    
    private System.Threading.SendOrPostCallback onGetDataUsingDataContractCompletedDelegate;
    
    private BeginOperationDelegate onBeginCreateFiveYearMeetingDelegate;
    
    private EndOperationDelegate onEndCreateFiveYearMeetingDelegate;
    
    private System.Threading.SendOrPostCallback onCreateFiveYearMeetingCompletedDelegate;
    
    private BeginOperationDelegate onBeginRemoveFiveYearMeetingDelegate;
    
    private EndOperationDelegate onEndRemoveFiveYearMeetingDelegate;
    
    private System.Threading.SendOrPostCallback onRemoveFiveYearMeetingCompletedDelegate;
    
    private BeginOperationDelegate onBeginIsMeetingActivedDelegate;
    
    private EndOperationDelegate onEndIsMeetingActivedDelegate;
    
    private System.Threading.SendOrPostCallback onIsMeetingActivedCompletedDelegate;
    
    public event System.EventHandler<GetDataCompletedEventArgs> GetDataCompleted;

    public event System.EventHandler<GetDataUsingDataContractCompletedEventArgs> GetDataUsingDataContractCompleted;

    public event System.EventHandler<CreateFiveYearMeetingCompletedEventArgs> CreateFiveYearMeetingCompleted;

    public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveFiveYearMeetingCompleted;

    public event System.EventHandler<IsMeetingActivedCompletedEventArgs> IsMeetingActivedCompleted;

    public MeetingRoomServiceClient() {
    }
    
    public MeetingRoomServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public MeetingRoomServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public MeetingRoomServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public MeetingRoomServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }

    public string GetData(int value) {
        return base.Channel.GetData(value);
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginGetData(int value, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginGetData(value, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public string EndGetData(System.IAsyncResult result) {
        return base.Channel.EndGetData(result);
    }
    
    private System.IAsyncResult OnBeginGetData(object[] inValues, System.AsyncCallback callback, object asyncState) {
        int value = ((int)(inValues[0]));
        return ((IMeetingRoomService)(this)).BeginGetData(value, callback, asyncState);
    }
    
    private object[] OnEndGetData(System.IAsyncResult result) {
        string retVal = ((IMeetingRoomService)(this)).EndGetData(result);
        return new object[] {
                retVal};
    }
    
    private void OnGetDataCompleted(object state) {
        if ((this.GetDataCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.GetDataCompleted(this, new GetDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    public void GetDataAsync(int value) {
        this.GetDataAsync(value, null);
    }
    
    public void GetDataAsync(int value, object userState) {
        if ((this.onBeginGetDataDelegate == null)) {
            this.onBeginGetDataDelegate = new BeginOperationDelegate(this.OnBeginGetData);
        }
        if ((this.onEndGetDataDelegate == null)) {
            this.onEndGetDataDelegate = new EndOperationDelegate(this.OnEndGetData);
        }
        if ((this.onGetDataCompletedDelegate == null)) {
            this.onGetDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataCompleted);
        }
        base.InvokeAsync(this.onBeginGetDataDelegate, new object[] {
                    value}, this.onEndGetDataDelegate, this.onGetDataCompletedDelegate, userState);
    }

    public MeetingRoomService.CompositeType GetDataUsingDataContract(MeetingRoomService.CompositeType composite) {
        return base.Channel.GetDataUsingDataContract(composite);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginGetDataUsingDataContract(MeetingRoomService.CompositeType composite, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginGetDataUsingDataContract(composite, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public MeetingRoomService.CompositeType EndGetDataUsingDataContract(System.IAsyncResult result) {
        return base.Channel.EndGetDataUsingDataContract(result);
    }
    
    private System.IAsyncResult OnBeginGetDataUsingDataContract(object[] inValues, System.AsyncCallback callback, object asyncState) {
        MeetingRoomService.CompositeType composite = ((MeetingRoomService.CompositeType)(inValues[0]));
        return ((IMeetingRoomService)(this)).BeginGetDataUsingDataContract(composite, callback, asyncState);
    }
    
    private object[] OnEndGetDataUsingDataContract(System.IAsyncResult result) {
        MeetingRoomService.CompositeType retVal = ((IMeetingRoomService)(this)).EndGetDataUsingDataContract(result);
        return new object[] {
                retVal};
    }
    
    private void OnGetDataUsingDataContractCompleted(object state) {
        if ((this.GetDataUsingDataContractCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.GetDataUsingDataContractCompleted(this, new GetDataUsingDataContractCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    public void GetDataUsingDataContractAsync(MeetingRoomService.CompositeType composite) {
        this.GetDataUsingDataContractAsync(composite, null);
    }
    
    public void GetDataUsingDataContractAsync(MeetingRoomService.CompositeType composite, object userState) {
        if ((this.onBeginGetDataUsingDataContractDelegate == null)) {
            this.onBeginGetDataUsingDataContractDelegate = new BeginOperationDelegate(this.OnBeginGetDataUsingDataContract);
        }
        if ((this.onEndGetDataUsingDataContractDelegate == null)) {
            this.onEndGetDataUsingDataContractDelegate = new EndOperationDelegate(this.OnEndGetDataUsingDataContract);
        }
        if ((this.onGetDataUsingDataContractCompletedDelegate == null)) {
            this.onGetDataUsingDataContractCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataUsingDataContractCompleted);
        }
        base.InvokeAsync(this.onBeginGetDataUsingDataContractDelegate, new object[] {
                    composite}, this.onEndGetDataUsingDataContractDelegate, this.onGetDataUsingDataContractCompletedDelegate, userState);
    }

    public string CreateFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP) {
        return base.Channel.CreateFiveYearMeeting(userName, password, lyncServer, domain, userSIP);
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginCreateFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginCreateFiveYearMeeting(userName, password, lyncServer, domain, userSIP, callback, asyncState);
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public string EndCreateFiveYearMeeting(System.IAsyncResult result) {
        return base.Channel.EndCreateFiveYearMeeting(result);
    }

    private System.IAsyncResult OnBeginCreateFiveYearMeeting(object[] inValues, System.AsyncCallback callback, object asyncState) {
        string userName = ((string)(inValues[0]));
        string password = ((string)(inValues[1]));
        string lyncServer = ((string)(inValues[2]));
        string domain = ((string)(inValues[3]));
        string userSIP = ((string)(inValues[4]));
        return ((IMeetingRoomService)(this)).BeginCreateFiveYearMeeting(userName, password, lyncServer, domain, userSIP, callback, asyncState);
    }
    
    private object[] OnEndCreateFiveYearMeeting(System.IAsyncResult result) {
        string retVal = ((IMeetingRoomService)(this)).EndCreateFiveYearMeeting(result);
        return new object[] {
                retVal};
    }
    
    private void OnCreateFiveYearMeetingCompleted(object state) {
        if ((this.CreateFiveYearMeetingCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.CreateFiveYearMeetingCompleted(this, new CreateFiveYearMeetingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    public void CreateFiveYearMeetingAsync(string userName, string password, string lyncServer, string domain, string userSIP) {
        this.CreateFiveYearMeetingAsync(userName, password, lyncServer, domain, userSIP, null);
    }
    
    public void CreateFiveYearMeetingAsync(string userName, string password, string lyncServer, string domain, string userSIP, object userState) {
        if ((this.onBeginCreateFiveYearMeetingDelegate == null)) {
            this.onBeginCreateFiveYearMeetingDelegate = new BeginOperationDelegate(this.OnBeginCreateFiveYearMeeting);
        }
        if ((this.onEndCreateFiveYearMeetingDelegate == null)) {
            this.onEndCreateFiveYearMeetingDelegate = new EndOperationDelegate(this.OnEndCreateFiveYearMeeting);
        }
        if ((this.onCreateFiveYearMeetingCompletedDelegate == null)) {
            this.onCreateFiveYearMeetingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateFiveYearMeetingCompleted);
        }
        base.InvokeAsync(this.onBeginCreateFiveYearMeetingDelegate, new object[] {
                    userName, 
                    password, 
                    lyncServer, 
                    domain, 
                    userSIP}, this.onEndCreateFiveYearMeetingDelegate, this.onCreateFiveYearMeetingCompletedDelegate, userState);
    }

    public void RemoveFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId) {
        base.Channel.RemoveFiveYearMeeting(userName, password, lyncServer, domain, userSIP, meetingId);
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginRemoveFiveYearMeeting(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginRemoveFiveYearMeeting(userName, password, lyncServer, domain, userSIP, meetingId, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public void EndRemoveFiveYearMeeting(System.IAsyncResult result) {
        base.Channel.EndRemoveFiveYearMeeting(result);
    }
    
    private System.IAsyncResult OnBeginRemoveFiveYearMeeting(object[] inValues, System.AsyncCallback callback, object asyncState) {
        string userName = ((string)(inValues[0]));
        string password = ((string)(inValues[1]));
        string lyncServer = ((string)(inValues[2]));
        string domain = ((string)(inValues[3]));
        string userSIP = ((string)(inValues[4]));
        string meetingId = ((string)(inValues[5]));
        return ((IMeetingRoomService)(this)).BeginRemoveFiveYearMeeting(userName, password, lyncServer, domain, userSIP, meetingId, callback, asyncState);
    }
    
    private object[] OnEndRemoveFiveYearMeeting(System.IAsyncResult result) {
        ((IMeetingRoomService)(this)).EndRemoveFiveYearMeeting(result);
        return null;
    }
    
    private void OnRemoveFiveYearMeetingCompleted(object state) {
        if ((this.RemoveFiveYearMeetingCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.RemoveFiveYearMeetingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
        }
    }
    
    public void RemoveFiveYearMeetingAsync(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId) {
        this.RemoveFiveYearMeetingAsync(userName, password, lyncServer, domain, userSIP, meetingId, null);
    }
    
    public void RemoveFiveYearMeetingAsync(string userName, string password, string lyncServer, string domain, string userSIP, string meetingId, object userState) {
        if ((this.onBeginRemoveFiveYearMeetingDelegate == null)) {
            this.onBeginRemoveFiveYearMeetingDelegate = new BeginOperationDelegate(this.OnBeginRemoveFiveYearMeeting);
        }
        if ((this.onEndRemoveFiveYearMeetingDelegate == null)) {
            this.onEndRemoveFiveYearMeetingDelegate = new EndOperationDelegate(this.OnEndRemoveFiveYearMeeting);
        }
        if ((this.onRemoveFiveYearMeetingCompletedDelegate == null)) {
            this.onRemoveFiveYearMeetingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveFiveYearMeetingCompleted);
        }
        base.InvokeAsync(this.onBeginRemoveFiveYearMeetingDelegate, new object[] {
                    userName, 
                    password, 
                    lyncServer, 
                    domain, 
                    userSIP, 
                    meetingId}, this.onEndRemoveFiveYearMeetingDelegate, this.onRemoveFiveYearMeetingCompletedDelegate, userState);
    }

    public bool IsMeetingActived(string sip, string lyncServer, string userName, string password, string domain, string meetingId) {
        return base.Channel.IsMeetingActived(sip, lyncServer, userName, password, domain, meetingId);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginIsMeetingActived(string sip, string lyncServer, string userName, string password, string domain, string meetingId, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginIsMeetingActived(sip, lyncServer, userName, password, domain, meetingId, callback, asyncState);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public bool EndIsMeetingActived(System.IAsyncResult result) {
        return base.Channel.EndIsMeetingActived(result);
    }
    
    private System.IAsyncResult OnBeginIsMeetingActived(object[] inValues, System.AsyncCallback callback, object asyncState) {
        string sip = ((string)(inValues[0]));
        string lyncServer = ((string)(inValues[1]));
        string userName = ((string)(inValues[2]));
        string password = ((string)(inValues[3]));
        string domain = ((string)(inValues[4]));
        string meetingId = ((string)(inValues[5]));
        return ((IMeetingRoomService)(this)).BeginIsMeetingActived(sip, lyncServer, userName, password, domain, meetingId, callback, asyncState);
    }
    
    private object[] OnEndIsMeetingActived(System.IAsyncResult result) {
        bool retVal = ((IMeetingRoomService)(this)).EndIsMeetingActived(result);
        return new object[] {
                retVal};
    }
    
    private void OnIsMeetingActivedCompleted(object state) {
        if ((this.IsMeetingActivedCompleted != null)) {
            InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
            this.IsMeetingActivedCompleted(this, new IsMeetingActivedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    
    public void IsMeetingActivedAsync(string sip, string lyncServer, string userName, string password, string domain, string meetingId) {
        this.IsMeetingActivedAsync(sip, lyncServer, userName, password, domain, meetingId, null);
    }
    
    public void IsMeetingActivedAsync(string sip, string lyncServer, string userName, string password, string domain, string meetingId, object userState) {
        if ((this.onBeginIsMeetingActivedDelegate == null)) {
            this.onBeginIsMeetingActivedDelegate = new BeginOperationDelegate(this.OnBeginIsMeetingActived);
        }
        if ((this.onEndIsMeetingActivedDelegate == null)) {
            this.onEndIsMeetingActivedDelegate = new EndOperationDelegate(this.OnEndIsMeetingActived);
        }
        if ((this.onIsMeetingActivedCompletedDelegate == null)) {
            this.onIsMeetingActivedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsMeetingActivedCompleted);
        }
        base.InvokeAsync(this.onBeginIsMeetingActivedDelegate, new object[] {
                    sip, 
                    lyncServer, 
                    userName, 
                    password, 
                    domain, 
                    meetingId}, this.onEndIsMeetingActivedDelegate, this.onIsMeetingActivedCompletedDelegate, userState);
    }
}
#pragma warning restore 1591
