/*
 * Plain data holder pairing a bool flag with a string prefix.
 */
namespace alveZa.Layouts.alveZa
{
    class MeetingStatusResult
    {
        public bool isActived { get; set; }

        public string meetingRoomURLPrefix { get; set; }
    }

}
