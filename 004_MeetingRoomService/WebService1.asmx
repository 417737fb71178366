<%@ WebService Language="C#" Class="MeetingRoomService.WebService1" %>
