/*
 * Declares the callback signatures used to report results: each receives an NCMBException as its
 * error argument, alongside a status code, raw data, a count, a single object or a list where
 * relevant.
 */
using System.Collections.Generic;

namespace NCMB
{
    internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);

    internal delegate void HttpClientFileDataCallback(int statusCode, byte[] responseData, NCMBException e);

    public delegate void NCMBCallback(NCMBException error);

    public delegate void NCMBCountCallback(int count, NCMBException error);

    public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);

    public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

    public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);

    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
}
