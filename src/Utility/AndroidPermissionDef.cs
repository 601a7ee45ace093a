/*
 * Names Android runtime permissions as numbered values from 0 to 23, listed alphabetically from
 * ACCESS_COARSE_LOCATION to WRITE_EXTERNAL_STORAGE.
 */
namespace UnityGame.Utility
{
    /// <summary>
    /// Androidのパーミッション
    /// </summary>
    public enum AndroidPermissionDef
    {
        /// <summary>
        /// Values are consecutive, so each name's position in the list equals its number, for
        /// example CAMERA is 5.
        /// </summary>
        ACCESS_COARSE_LOCATION = 0,
        ACCESS_FINE_LOCATION = 1,
        ADD_VOICEMAIL = 2,
        BODY_SENSORS = 3,
        CALL_PHONE = 4,
        CAMERA = 5,
        GET_ACCOUNTS = 6,
        PROCESS_OUTGOING_CALLS = 7,
        READ_CALENDAR = 8,
        READ_CALL_LOG = 9,
        READ_CONTACTS = 10,
        READ_EXTERNAL_STORAGE = 11,
        READ_PHONE_STATE = 12,
        READ_SMS = 13,
        RECEIVE_MMS = 14,
        RECEIVE_SMS = 15,
        RECEIVE_WAP_PUSH = 16,
        RECORD_AUDIO = 17,
        SEND_SMS = 18,
        USE_SIP = 19,
        WRITE_CALENDAR = 20,
        WRITE_CALL_LOG = 21,
        WRITE_CONTACTS = 22,
        WRITE_EXTERNAL_STORAGE = 23,
    }
}
